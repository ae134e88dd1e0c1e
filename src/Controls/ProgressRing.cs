/*
 * Defines a StrokeThickness attached property that any control can carry, with a static setter and
 * getter to use from XAML or code.
 */
using Avalonia;
using Avalonia.Controls;


namespace AppUiFramework.Controls
{
    public static class ProgressRing
    {
        /// <summary>
        /// Registered with ProgressBar as owner, a default of 4, and no inheritance by child
        /// elements.
        /// </summary>
        public static readonly AttachedProperty<double> StrokeThicknessProperty =
            AvaloniaProperty.RegisterAttached<ProgressBar, Control, double>(
                "StrokeThickness",
                4,
                false);

        public static void SetStrokeThickness(Control element, double value)
        {
            element.SetValue(StrokeThicknessProperty, value);
        }

        public static double GetStrokeThickness(Control element)
        {
            return element.GetValue(StrokeThicknessProperty);
        }
    }
}
