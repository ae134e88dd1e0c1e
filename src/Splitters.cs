/*
 * Creates GridSplitters 8 pixels thick. The vertical one resizes columns and has a 1-pixel border
 * on its left and right. The horizontal one resizes rows and has a 1-pixel border on top and
 * bottom. A splitter has to sit in a Grid, next to the columns or rows it resizes.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class Splitters
        {
            public const double SPLITTER_SIZE = 8;

            public static GridSplitter CreateVerticalSplitter()
            {
                GridSplitter result = new GridSplitter();
                result.HorizontalAlignment = HorizontalAlignment.Stretch;
                result.Width = SPLITTER_SIZE;
                result.BorderThickness = new Thickness(1, 0);
                result.ResizeDirection = GridResizeDirection.Columns;
                return result;
            }

            public static GridSplitter CreateHorizontalSplitter()
            {
                GridSplitter result = new GridSplitter();
                result.Height = SPLITTER_SIZE;
                result.VerticalAlignment = VerticalAlignment.Center;
                result.HorizontalAlignment = HorizontalAlignment.Stretch;
                result.BorderThickness = new Thickness(0, 1);
                result.ResizeDirection = GridResizeDirection.Rows;
                return result;
            }
        }
    }
}
