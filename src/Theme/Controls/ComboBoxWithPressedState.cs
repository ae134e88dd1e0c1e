using Avalonia.Controls;

namespace AppUiFramework.Theme.Controls
{
    /// <summary>
    /// A combo box for the theme's pressed-state style; ComboBox itself sets :pressed.
    /// </summary>
    public class ComboBoxWithPressedState : ComboBox
    {
    }
}
