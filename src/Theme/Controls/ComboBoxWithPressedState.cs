using Avalonia.Controls;

namespace AppUiFramework.Theme.Controls
{
    /// <summary>
    /// A combo box for the theme's pressed-state style: ComboBox itself sets :pressed while the
    /// pointer is pressed on it, and opens the drop-down on release.
    /// </summary>
    public class ComboBoxWithPressedState : ComboBox
    {
    }
}
