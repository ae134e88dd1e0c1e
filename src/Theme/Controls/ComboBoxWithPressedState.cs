using Avalonia.Controls;
using Avalonia.Input;

namespace AppUiFramework.Theme.Controls
{
    /// <summary>
    /// A combo box with the :pressed pseudo-class while the pointer is pressed on it, for the
    /// theme's pressed-state style.
    /// </summary>
    public class ComboBoxWithPressedState : ComboBox
    {
        protected override void OnPointerPressed(PointerPressedEventArgs e)
        {
            PseudoClasses.Set(":pressed", true);
            base.OnPointerPressed(e);
        }

        protected override void OnPointerReleased(PointerReleasedEventArgs e)
        {
            PseudoClasses.Set(":pressed", false);
            base.OnPointerReleased(e);
        }

        protected override void OnPointerCaptureLost(PointerCaptureLostEventArgs e)
        {
            PseudoClasses.Set(":pressed", false);
            base.OnPointerCaptureLost(e);
        }
    }
}
