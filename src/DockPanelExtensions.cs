/*
 * Fills a DockPanel from arrays of controls per edge. Each non-null control is docked to its edge
 * and added in turn, and the fill control, if there is one, goes in last. The single-control
 * overload wraps each edge into a one-element array, or null, and hands it on to the array
 * overload.
 */
using System.Collections.Generic;

using Avalonia.Controls;

namespace AppUiFramework
{
    public static class DockPanelExtensions
    {
        /// <summary>
        /// Docks each non-null part to its edge in the given order and adds the fill part last, so
        /// that it takes the space left.
        /// </summary>
        public static void AddChildren(
            this DockPanel panel,
            Control top,
            Control left,
            Control fill,
            Control right = null,
            Control bottom = null,
            DockPanelChildrenOrder order = DockPanelChildrenOrder.TopBottomLeftRight)
        {
            panel.AddChildren(
                ToArray(top), ToArray(left), fill, ToArray(right), ToArray(bottom), order);
        }

        public static void AddChildren<T>(
            this DockPanel panel,
            T[] top,
            T[] left,
            T fill,
            T[] right,
            T[] bottom,
            DockPanelChildrenOrder order) where T : Control
        {
            // DockPanel gives edge space to children in the order they are added. Top and bottom,
            // added first, span the whole width, and left and right sit between them.
            List<KeyValuePair<Dock, T[]>> edges =
                new List<KeyValuePair<Dock, T[]>> { new(Dock.Top, top), new(Dock.Bottom, bottom), new(Dock.Left, left), new(Dock.Right, right) };

            foreach (KeyValuePair<Dock, T[]> edge in edges)
            {
                if (edge.Value == null)
                    continue;

                foreach (T child in edge.Value)
                {
                    if (child == null)
                        continue;

                    DockPanel.SetDock(child, edge.Key);
                    panel.Children.Add(child);
                }
            }

            // Without a fill, turning LastChildFill off keeps the last docked child from
            // stretching over the space left.
            panel.LastChildFill = fill != null;

            if (fill != null)
                panel.Children.Add(fill);
        }

        static Control[] ToArray(Control control)
        {
            return control == null ? null : new[] { control };
        }
    }
}
