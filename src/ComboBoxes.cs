/*
 * Creates a ComboBoxWithPressedState centered vertically and stretched across its slot's width.
 */
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Layout;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class ComboBoxes
        {
            public static ComboBox CreateComboBox(bool enableVirtualization = false)
            {
                ComboBox result = new AppUiFramework.Theme.Controls.ComboBoxWithPressedState();
                result.VerticalAlignment = VerticalAlignment.Center;
                result.VerticalContentAlignment = VerticalAlignment.Center;
                result.HorizontalAlignment = HorizontalAlignment.Stretch;

                // With virtualization on, the template's default items panel stays; otherwise a
                // plain StackPanel replaces it, which creates a container for every item at once.
                if (enableVirtualization)
                    return result;

                result.ItemsPanel = new FuncTemplate<Panel>(() => new StackPanel());
                return result;
            }
        }
    }
}
