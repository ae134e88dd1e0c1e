/*
 * Builds Border controls in two forms. One is an elevated card: a drop shadow that grows with an
 * elevation value, the theme control background and corners rounded at 4. The other is an outline
 * that draws the theme border brush at a given thickness around its child. A bare Border factory
 * is also offered. Brushes are read from ThemeBrushes when each border is built.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class Borders
        {
            public static Border CreateBorder(Control child, double elevation)
            {
                // Two black shadows share the same blur and spread: one centered at alpha 31 of
                // 255 (about 12%), one pushed down by the elevation at alpha 61 (about 24%). With
                // elevation 8, both blur 8 and spread 1.6, and the second sits at offset Y 8;
                // elevation 0 leaves no visible shadow.
                Border result = new Border()
                {
                    BoxShadow = new BoxShadows(new BoxShadow
                    {
                        Color = Color.FromArgb(31, 0, 0, 0),
                        OffsetX = 0,
                        OffsetY = 0,
                        Blur = elevation,
                        Spread = elevation * 0.2
                    }, new[] { new BoxShadow
                    {
                        Color = Color.FromArgb(61, 0, 0, 0),
                        OffsetX = 0,
                        OffsetY = elevation,
                        Blur =elevation,
                        Spread = elevation * 0.2
                    } })
                };

                result.Background = AppUiFramework.Theme.ThemeBrushes.GetBrush(AppUiFramework.Theme.ThemeBrushes.Name.ControlBackgroundBrush);
                result.CornerRadius = new CornerRadius(4.0f);
                result.Child = child;
                return result;
            }

            public static Border CreateBorder()
            {
                return new Border();
            }

            public static Border CreateBorder(Control child, Avalonia.Thickness borderThickness)
            {
                Border result = new Border();
                result.BorderThickness = borderThickness;
                result.BorderBrush = AppUiFramework.Theme.ThemeBrushes.GetBrush(AppUiFramework.Theme.ThemeBrushes.Name.ControlBorderBrush);
                result.Child = child;
                return result;
            }
        }
    }
}
