/*
 * Declares an attached HorizontalAlignment property that a TabControl can carry, with typed get
 * and set helpers for code and markup. The shown code only stores the value.
 */
using Avalonia;
using Avalonia.Layout;
using Avalonia.Controls;
using Avalonia.LogicalTree;
using Avalonia.Controls.Presenters;

namespace AppUiFramework.Controls
{
    // TabControl item alignment:
    // https://github.com/AvaloniaUI/Avalonia/issues/3761#issuecomment-1197828296
    public static class TabControlItems
    {
        /// <summary>
        /// Registered as owned by ItemsPresenter and attachable only to TabControl hosts; a
        /// TabControl that never sets it reads Center.
        /// </summary>
        public static readonly AttachedProperty<HorizontalAlignment> HorizontalAlignmentProperty =
            AvaloniaProperty.RegisterAttached<ItemsPresenter, TabControl, HorizontalAlignment>(
                "HorizontalAlignment",
                HorizontalAlignment.Center);

        public static HorizontalAlignment GetHorizontalAlignment(TabControl element) =>
            element.GetValue(HorizontalAlignmentProperty);

        public static void SetHorizontalAlignment(TabControl element, HorizontalAlignment value) =>
            element.SetValue(HorizontalAlignmentProperty, value);
    }
}
