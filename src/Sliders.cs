/*
 * Creates a Slider centered vertically and stretched across its slot's width, with range and value
 * left at their defaults.
 */
using Avalonia.Controls;
using Avalonia.Layout;
 
namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class Sliders
        {
            public static Slider CreateSlider()
            {
                Slider result = new Slider();
                result.VerticalAlignment = VerticalAlignment.Center;
                result.HorizontalAlignment = HorizontalAlignment.Stretch;
                return result;
            }
        }
    }
}
