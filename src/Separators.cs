/*
 * Draws separator lines as empty StackPanels filled with the theme separator brush and 0.8 pixels
 * thick. The horizontal one fixes Height and stretches across its slot's width. The vertical one
 * fixes Width and stretches down its slot's height.
 */
using Avalonia.Collections;

using Avalonia.Controls;
using Avalonia.Layout;

using AppUiFramework.Theme;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class Separators
        {
            const double SEPARATOR_LINE_THICKNESS = 0.8;

            public static Panel CreateHorizontalSeparator()
            {
                StackPanel result = new StackPanel();
                result.Orientation = Orientation.Vertical;
                result.Background = ThemeBrushes.GetBrush(ThemeBrushes.Name.SeparatorBrush);
                result.Height = SEPARATOR_LINE_THICKNESS;
                return result;
            }

            public static Panel CreateVerticalSeparator()
            {
                StackPanel result = new StackPanel();
                result.Orientation = Orientation.Horizontal;
                result.Background = ThemeBrushes.GetBrush(ThemeBrushes.Name.SeparatorBrush);
                result.Width = SEPARATOR_LINE_THICKNESS;
                return result;
            }
        }
    }
}
