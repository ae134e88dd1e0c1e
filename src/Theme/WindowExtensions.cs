using Avalonia.Controls;
using Avalonia;
using Avalonia.Layout;
using Avalonia.VisualTree;

namespace AppUiFramework.Theme
{
    internal static class WindowExtensions
    {
        /// <summary>
        /// Repaints and remeasures the window and every visual in it, so that values read once
        /// from the theme are taken again.
        /// </summary>
        internal static void InvalidateVisualTree(this Window window)
        {
            window.InvalidateMeasure();
            window.InvalidateVisual();

            foreach (Visual visual in window.GetVisualDescendants())
            {
                if (visual is Layoutable layoutable)
                    layoutable.InvalidateMeasure();

                visual.InvalidateVisual();
            }
        }
    }
}
