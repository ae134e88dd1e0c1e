/*
 * A FlyoutPresenter subclass that adds no members; its empty constructor leaves all behavior to
 * the base presenter.
 */
using Avalonia;
using Avalonia.LogicalTree;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Media;
using System.Runtime.CompilerServices;
using Avalonia.Layout;



namespace AppUiFramework.Controls
{
    public class ScrollLessFlyoutPresenter : FlyoutPresenter
    {
        public ScrollLessFlyoutPresenter()
        {
        }
    }
}
