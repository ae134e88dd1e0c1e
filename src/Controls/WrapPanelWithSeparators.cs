/*
 * Wrap panel that, after the base layout, hides separator children sitting at either end of each
 * wrapped row and slides that row's other items left to close the leading gap. Children are marked
 * as separators through the attached IsSeparator value. ArrangeOverride groups the arranged
 * children into rows, CompactRow sets separator opacity per row, and ShiftChildLeft re-arranges
 * the moved children.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;

namespace AppUiFramework.Controls
{

    public class WrapPanelWithSeparators : WrapPanel
    {
        public static readonly AttachedProperty<bool> IsSeparatorProperty =
            AvaloniaProperty.RegisterAttached<WrapPanelWithSeparators, Control, bool>(
                "IsSeparator");

        public static void SetIsSeparator(Control element, bool value)
            => element.SetValue(IsSeparatorProperty, value);

        public static bool GetIsSeparator(Control element)
            => element.GetValue(IsSeparatorProperty);

        protected override Size ArrangeOverride(Size finalSize)
        {
            var result = base.ArrangeOverride(finalSize);

            // Hidden or zero-width children are skipped, so they never start a row or count as a
            // row's first or last real item.
            var visible = new System.Collections.Generic.List<Control>();
            foreach (Control child in Children)
            {
                if (!child.IsVisible) continue;
                if (child.Bounds.Width <= 0) continue;
                visible.Add(child);
            }

            int rowStart = 0;
            while (rowStart < visible.Count)
            {
                // Rows are found by vertical overlap with the row's first child, so Children order
                // must follow layout order.
                int rowEnd = rowStart + 1;
                while (rowEnd < visible.Count
                       && IsOnSameRow(visible[rowStart], visible[rowEnd]))
                    rowEnd++;

                CompactRow(visible, rowStart, rowEnd);
                rowStart = rowEnd;
            }

            return result;
        }

        private static void CompactRow(System.Collections.Generic.List<Control> visible,
                                       int start, int end)
        {
            int firstReal = start;
            while (firstReal < end && GetIsSeparator(visible[firstReal]))
                firstReal++;

            int lastReal = end - 1;
            while (lastReal >= start && GetIsSeparator(visible[lastReal]))
                lastReal--;

            // Separators are made visible again first, because opacity persists between passes and
            // one hidden at a row edge may now sit inside a row.
            for (int i = start; i < end; i++)
            {
                if (GetIsSeparator(visible[i]))
                    visible[i].Opacity = 1;
            }

            for (int i = start; i < firstReal; i++)
                visible[i].Opacity = 0;

            for (int i = lastReal + 1; i < end; i++)
                visible[i].Opacity = 0;

            // No shift when nothing was hidden at the row start, or the row holds only separators.
            if (firstReal <= start || firstReal > lastReal)
                return;

            // Example: a leading separator at X 0 with width 10 puts item A at X 10, so A and each
            // later real item move left by 10.
            double gap = visible[firstReal].Bounds.X - visible[firstReal].Margin.Left;
            if (gap <= 0) return;

            for (int i = firstReal; i <= lastReal; i++)
                ShiftChildLeft(visible[i], gap);
        }

        private static void ShiftChildLeft(Control child, double amount)
        {
            var b = child.Bounds;
            var m = child.Margin;
            // Bounds exclude the margin, so the margin is added back to rebuild the full slot that
            // Arrange expects.
            child.Arrange(new Rect(
                b.X - m.Left - amount,
                b.Y - m.Top,
                b.Width + m.Left + m.Right,
                b.Height + m.Top + m.Bottom));
        }

        private static bool IsOnSameRow(Control a, Control b)
        {
            // Edges that only touch do not count as overlap, so such children fall into different
            // rows.
            return a.Bounds.Bottom > b.Bounds.Top && b.Bounds.Bottom > a.Bounds.Top;
        }
    }
}
