/*
 * Converts between ColorRGB and Avalonia Color through their red, green and blue channels; FromRgb
 * makes the result fully opaque, and alpha is dropped going back.
 */
using Avalonia.Media;

using CodiceApp;

namespace AppUiFramework
{
    public static class ColorRGBExtensions
    {
        public static Color ToAvaloniaColor(this ColorRGB color)
        {
            return Color.FromRgb(color.R, color.G, color.B);
        }

        public static ColorRGB ToColorRGB(this Color color)
        {
            return new ColorRGB(color.R, color.G, color.B);
        }
    }
}
