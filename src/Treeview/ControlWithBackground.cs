using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace AppUiFramework.Treeview
{
    /// <summary>
    /// A control that draws itself, with a Background for its subclasses to paint.
    /// </summary>
    public class ControlWithBackground : Control
    {
        public static readonly StyledProperty<IBrush> BackgroundProperty =
            Panel.BackgroundProperty.AddOwner<ControlWithBackground>();

        public IBrush Background
        {
            get { return GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }
    }
}
