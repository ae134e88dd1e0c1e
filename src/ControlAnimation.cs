/*
 * Animates the sizes of grid columns and rows, and the width and height of panels, over a fixed
 * 150 ms. A clock tied to the control's top-level drives each animation. Each resize method first
 * takes the difference between the start and end sizes. On every clock tick it sets the size to
 * the start plus the elapsed fraction times that difference. On completion it sets the exact final
 * size, together with any minimum, splitter visibility or alignment. The minimize, expand and
 * restore helpers only choose the start and end values and then delegate. Calls return at once and
 * the size changes arrive later on clock ticks, so the final size cannot be read right after a
 * call.
 */
using System;
using System.Reactive.Linq;

using Avalonia;
using Avalonia.Controls;

namespace AppUiFramework
{
    public static class ControlAnimation
    {
        /// <summary>
        /// Shared by every animation here: ANIMATION_TIMESPAN and the panel methods' local
        /// durations are both built from this value.
        /// </summary>
        private const double ANIMATION_DURATION_MS = 150;

        private static readonly TimeSpan ANIMATION_TIMESPAN = TimeSpan.FromMilliseconds(ANIMATION_DURATION_MS);

        /// <summary>
        /// Grid variants. The column and row methods mirror each other and differ only in width
        /// versus height.
        /// </summary>
        public static class ForGrid
        {
            /// <summary>
            /// Shrinks from the currently laid-out width to zero with no minimum, so on completion
            /// the splitter is hidden and its column collapsed.
            /// </summary>
            public static void MinimizeColumn(
                ColumnDefinition column,
                GridSplitter splitter,
                ColumnDefinition splitterColumn,
                Visual container)
            {
                ResizeColumn(
                    column,
                    column.ActualWidth,
                    0,
                    0,
                    container,
                    splitter,
                    splitterColumn);
            }

            /// <summary>
            /// Grows from zero to width and applies minWidth only once the animation ends, so the
            /// minimum cannot keep the column from starting at zero.
            /// </summary>
            public static void ExpandColumn(
                ColumnDefinition column,
                double width,
                double minWidth,
                GridSplitter splitter,
                ColumnDefinition splitterColumn,
                Visual container)
            {
                ResizeColumn(
                    column, 0, width, minWidth,
                    container, splitter, splitterColumn);
            }

            public static void SetColumnMaxWidth(ColumnDefinition column, double maxWidth)
            {
                column.MaxWidth = maxWidth;
            }

            /// <summary>
            /// initialWidth is where interpolation starts and is not read from the column, so
            /// callers choose the starting point. finalMinWidth is applied only at the end.
            /// </summary>
            public static void ResizeColumn(
                ColumnDefinition column,
                double initialWidth,
                double finalWidth,
                double finalMinWidth,
                Visual container,
                GridSplitter splitter = null,
                ColumnDefinition splitterColumn = null)
            {
                // Cleared first so an existing minimum cannot hold the column open while it
                // animates toward a smaller width. This happens before the top-level check, so a
                // grid without a top-level keeps its width but loses its minimum.
                column.MinWidth = 0;

                // Negative when shrinking: going from 200 to 0 gives -200.
                double widthChange = finalWidth - initialWidth;

                // The clock needs a top-level, so a container not attached to one gets no
                // animation and no width change.
                TopLevel topLevel = TopLevel.GetTopLevel(container);
                if (topLevel == null)
                    return;

                Clock clock = new Clock(topLevel);
                // TakeUntil with a predicate passes through the first tick at or past 150 ms and
                // then completes, so the completion handler runs once, after the last frame.
                clock
                    .TakeUntil(x => x >= ANIMATION_TIMESPAN)
                    .Subscribe(
                        x =>
                        {
                            // With initialWidth 200 and widthChange -200, a tick at 75 ms gives
                            // 0.5 * -200 + 200 = 100. The last tick can overshoot: at 165 ms the
                            // result is -20, and Math.Abs turns that into 20 instead of a negative
                            // width. The completion handler then sets the exact value.
                            column.Width = new GridLength(
                                Math.Abs((x / ANIMATION_TIMESPAN) * widthChange +
                                         initialWidth));

                            // The splitter is shown on every tick so an expanding column reveals
                            // it. Its column is sized to the splitter's width only when a splitter
                            // is given.
                            if (splitter != null)
                                splitter.IsVisible = true;

                            if (splitterColumn != null && splitter != null)
                                splitterColumn.Width = new GridLength(
                                    splitter.Width);
                        },
                        () =>
                        {
                            // Snaps to the exact target, because the last tick's fraction is
                            // rarely exactly 1.
                            column.Width = new GridLength(
                                finalWidth);
                            column.MinWidth = finalMinWidth;

                            // Only a full collapse to zero hides the splitter and removes its
                            // column. Any nonzero target leaves them as the ticks set them.
                            if (finalWidth != 0)
                                return;

                            if (splitter != null)
                                splitter.IsVisible = false;

                            if (splitterColumn != null)
                                splitterColumn.Width = new GridLength(0);
                        });
            }

            /// <summary>
            /// Row counterpart of MinimizeColumn. Here the splitter and its row are optional.
            /// </summary>
            public static void MinimizeRow(
                RowDefinition row,
                Visual container,
                GridSplitter splitter = null,
                RowDefinition splitterRow = null)
            {
                ResizeRow(
                    row,
                    row.ActualHeight,
                    0,
                    0,
                    container,
                    splitter,
                    splitterRow);
            }

            public static void ExpandRow(
                RowDefinition row,
                double height,
                double minHeight,
                Visual container,
                GridSplitter splitter = null,
                RowDefinition splitterRow = null)
            {
                ResizeRow(
                    row, 0, height, minHeight,
                    container, splitter, splitterRow);
            }

            public static void SetRowMaxHeight(RowDefinition row, double maxHeight)
            {
                row.MaxHeight = maxHeight;
            }

            /// <summary>
            /// Same steps as ResizeColumn, applied to Height and MinHeight: clear the minimum,
            /// interpolate on each tick, then snap and restore the minimum at the end. The splitter
            /// is hidden and its row zeroed only when the target is zero.
            /// </summary>
            public static void ResizeRow(
                RowDefinition row,
                double initialHeight,
                double finalHeight,
                double finalMinHeight,
                Visual container,
                GridSplitter splitter = null,
                RowDefinition splitterRow = null)
            {
                row.MinHeight = 0;

                double heightChange = finalHeight - initialHeight;

                TopLevel topLevel = TopLevel.GetTopLevel(container);
                if (topLevel == null)
                    return;

                Clock clock = new Clock(topLevel);
                clock
                    .TakeUntil(x => x >= ANIMATION_TIMESPAN)
                    .Subscribe(
                        x =>
                        {
                            row.Height = new GridLength(
                                Math.Abs((x / ANIMATION_TIMESPAN) * heightChange +
                                         initialHeight));

                            if (splitter != null)
                                splitter.IsVisible = true;

                            if (splitterRow != null && splitter != null)
                                splitterRow.Height = new GridLength(
                                    splitter.Height);
                        },
                        () =>
                        {
                            row.Height = new GridLength(
                                finalHeight);

                            row.MinHeight = finalMinHeight;

                            if (finalHeight != 0)
                                return;

                            if (splitter != null)
                                splitter.IsVisible = false;

                            if (splitterRow != null)
                                splitterRow.Height = new GridLength(0);
                        });
            }
        }

        /// <summary>
        /// Panel variants animate the panel's own Height or Width instead of a grid definition.
        /// </summary>
        public static class ForPanel
        {
            public static void MinimizeVertically(Panel panel)
            {
                ResizeVertically(panel, panel.Height, 0);
            }

            /// <summary>
            /// Starts from the panel's current Height. For an auto-sized panel this is NaN, which
            /// ResizeVertically then resolves.
            /// </summary>
            public static void RestoreVertically(Panel panel, double endHeight)
            {
                ResizeVertically(panel, panel.Height, endHeight);
            }

            public static void ResizeVertically(
                Panel panel,
                double startHeight,
                double endHeight)
            {
                TimeSpan duration = TimeSpan.FromMilliseconds(ANIMATION_DURATION_MS);

                // A NaN height means auto-sized, so the height laid out is the starting point.
                if (double.IsNaN(startHeight))
                    startHeight = panel.Bounds.Height;

                double length = endHeight - startHeight;

                // Unlike the grid methods, a panel without a top-level jumps straight to endHeight
                // instead of staying unchanged.
                TopLevel topLevel = TopLevel.GetTopLevel(panel);

                if (topLevel == null)
                {
                    panel.Height = endHeight;
                    return;
                }

                Clock clock = new Clock(topLevel);
                // The Select sets Height as a side effect, and the empty subscription exists only
                // to drive it. Completion assigns endHeight, which may be NaN to return the panel
                // to auto height.
                clock
                    .TakeUntil(x => x >= duration)
                    .Select(x => panel.Height = Math.Abs((x / duration) * length + startHeight))
                    .Subscribe(_ => { }, () => panel.Height = endHeight);
            }

            public static void MinimizeHorizontally(Panel panel)
            {
                ResizeHorizontally(panel, panel.Width, 0);
            }

            /// <summary>
            /// Passing NaN as endWidth animates toward the parent's width and leaves the panel
            /// stretched to fill it at the end.
            /// </summary>
            public static void RestoreHorizontally(Panel panel, double endWidth)
            {
                ResizeHorizontally(panel, panel.Width, endWidth);
            }

            private static void ResizeHorizontally(
                Panel panel,
                double startWidth,
                double endWidth)
            {
                TimeSpan duration = TimeSpan.FromMilliseconds(ANIMATION_DURATION_MS);

                // NaN widths are resolved against the parent's laid-out width, not the panel's
                // own. Without a Control parent they stay NaN.
                Control controlParent = panel.Parent as Control;
                if (double.IsNaN(startWidth) && controlParent != null)
                    startWidth = controlParent.Bounds.Width;

                // For a NaN end with a parent, the change is the parent width minus the start: a
                // parent of 400 and a start of 100 give 300.
                double length = (double.IsNaN(endWidth) && controlParent != null) ?
                        controlParent.Bounds.Width - startWidth :
                        endWidth - startWidth;

                // Returns without touching the panel when there is no top-level.
                TopLevel topLevel = TopLevel.GetTopLevel(panel);
                if (topLevel == null)
                    return;

                Clock clock = new Clock(topLevel);
                clock
                    .TakeUntil(x => x >= duration)
                    .Subscribe(
                        x =>
                        {
                            panel.Width = Math.Abs((x / duration) * length + startWidth);
                            // Right alignment during the animation keeps the panel anchored to the
                            // parent's right edge while its width changes.
                            panel.HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Right;
                        },
                        () =>
                        {
                            // A NaN end width switches to Stretch and clears the explicit width,
                            // so the panel fills its parent. Any numeric end keeps the right
                            // anchor.
                            panel.HorizontalAlignment = double.IsNaN(endWidth) ?
                                Avalonia.Layout.HorizontalAlignment.Stretch : Avalonia.Layout.HorizontalAlignment.Right;
                            panel.Width = endWidth;
                        });
            }
        }
    }
}
