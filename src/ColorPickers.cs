/*
 * Builds a ColorPicker or a bare ColorView with the same setup. ColorPicker derives from
 * ColorView, so one private helper gives both a ring-shaped spectrum and hides their alpha
 * controls.
 */
using Avalonia.Controls;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class ColorPickers
        {
            public static ColorPicker CreateColorPicker()
            {
                ColorPicker result = new ColorPicker();
                SetupColorView(result);
                return result;
            }

            public static ColorView CreateColorView()
            {
                ColorView result = new ColorView();
                SetupColorView(result);
                return result;
            }

            static void SetupColorView(ColorView colorView)
            {
                colorView.ColorSpectrumShape = ColorSpectrumShape.Ring;
                colorView.IsAlphaVisible = false;
            }
        }
    }
}
