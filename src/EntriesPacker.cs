/*
 * Builds Avalonia panels that space controls evenly: button rows, vertical and horizontal stacks,
 * and a dock row with a fixed-width left column, a fill element and trailing controls. Spacing
 * comes from two constants: 5 between related entries and 30 between unrelated ones. The stack
 * helpers leave the first element's margin alone and add the spacing to each later element's
 * existing margin. The button and dock helpers overwrite margins instead.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;

namespace AppUiFramework
{
    public static class EntriesPacker
    {
        public static Panel CreateRightAlignedButtonsPanel(params Button[] buttons)
        {
            return CreateAlignedButtonsPanel(HorizontalAlignment.Right, buttons);
        }

        public static Panel CreateLeftAlignedButtonsPanel(params Button[] buttons)
        {
            return CreateAlignedButtonsPanel(HorizontalAlignment.Left, buttons);
        }

        /// <summary>
        /// Same row as CreateEntriesHPanel, but the left column is empty padding of width
        /// leftMargin.
        /// </summary>
        public static Panel CreateEntryHPanel(
            double leftMargin,
            Control fillElement,
            params Control[] rightElements)
        {
            return CreateEntriesHPanel(leftMargin, null, fillElement, rightElements);
        }

        public static Panel CreateEntriesHPanel(
            double leftMargin,
            Control leftElement,
            Control fillElement,
            params Control[] rightElements)
        {
            DockPanel panel = new DockPanel();

            // The padding column is added even when leftElement is null, and before the other
            // children. The fill element therefore starts leftMargin plus 5 from the panel edge.
            AddChildToLeft(panel, leftMargin, leftElement);

            // This overwrites any existing margin on the fill and right elements rather than
            // adding to it.
            fillElement.Margin = new Thickness(
                RELATED_ENTRIES_SEPARATION,
                0,
                0,
                0);
            fillElement.VerticalAlignment = VerticalAlignment.Center;

            foreach (Control element in rightElements)
            {
                element.Margin = new Thickness(
                    RELATED_ENTRIES_SEPARATION,
                    0,
                    0,
                    0);
            }

            // The fill element and right elements go to the AddChildren extension in the left and
            // right slots. Top, bottom and the last slot are null.
            panel.AddChildren(
                null, null,
                fillElement, rightElements, null,
                DockPanelChildrenOrder.TopBottomLeftRight);

            return panel;
        }

        /// <summary>
        /// Needs at least one control; an empty array throws when the last element is read after
        /// the loop.
        /// </summary>
        public static void SetComponentLayoutForDialog(
            bool maintainMargin,
            params Control[] controls)
        {
            foreach(Control control in controls)
            {
                control.VerticalAlignment = VerticalAlignment.Center;
                DockPanel.SetDock(control, Dock.Top);

                if (maintainMargin)
                    continue;

                // This is a reference comparison, so the first control, and any later repeat of
                // it, keeps its top margin.
                if (control == controls[0])
                    continue;

                // The 10 is added to the existing top margin. A control with top 4 ends at 14.
                control.Margin = new Thickness(
                    control.Margin.Left,
                    control.Margin.Top + 10,
                    control.Margin.Right,
                    control.Margin.Bottom);
            }

            // Runs after the loop, so the last control stretches even though it was centered
            // above.
            controls[controls.Length - 1].VerticalAlignment = VerticalAlignment.Stretch;
        }

        public static Panel CreateVPanel(params Control[] elements)
        {
            return CreateVPanel(5, elements);
        }

        public static Panel CreateVPanel(double topMargin, params Control[] elements)
        {
            StackPanel panel = new StackPanel();

            AddElementsTopMargin(panel, topMargin, elements);

            return panel;
        }

        public static Panel CreateHPanel(double leftMargin, params Control[] elements)
        {
            StackPanel panel = new StackPanel();
            panel.Orientation = Orientation.Horizontal;

            AddElementsLeftMargin(panel, leftMargin, elements);

            return panel;
        }

        internal static void AddRelatedElementsTopMargin(Panel panel, params Control[] elements)
        {
            AddElementsTopMargin(panel, RELATED_ENTRIES_SEPARATION, elements);
        }

        internal static void AddNonRelatedElementsTopMargin(Panel panel, params Control[] elements)
        {
            AddElementsTopMargin(panel, NON_RELATED_ENTRIES_SEPARATION, elements);
        }

        /// <summary>
        /// Right-aligned rows put the gap on each button's left, and any other alignment puts it on
        /// the right. The margin is replaced, not added to.
        /// </summary>
        static Panel CreateAlignedButtonsPanel(
            HorizontalAlignment alignment,
            params Button[] buttons)
        {
            StackPanel panel = new StackPanel();
            panel.Orientation = Orientation.Horizontal;
            panel.HorizontalAlignment = alignment;

            Thickness margin = (alignment == HorizontalAlignment.Right) ?
                new Thickness(
                    RELATED_ENTRIES_SEPARATION, 0, 0, 0) :
                new Thickness(
                    0, 0, RELATED_ENTRIES_SEPARATION, 0);

            foreach (Button button in buttons)
            {
                button.Margin = margin;
                panel.Children.Add(button);
            }

            return panel;
        }

        /// <summary>
        /// Throws on an empty array because elements[0] is read unconditionally.
        /// </summary>
        static void AddElementsTopMargin(Panel panel, double topMargin, params Control[] elements)
        {
            Control element = elements[0];
            element.VerticalAlignment = VerticalAlignment.Center;
            panel.Children.Add(element);

            for (int i = 1; i < elements.Length; i++)
            {
                element = elements[i];

                // The spacing accumulates. An element with top 2 and topMargin 5 gets 7, and
                // calling the helper twice on the same element adds 5 again.
                element.Margin = new Thickness(
                    element.Margin.Left,
                    element.Margin.Top + topMargin,
                    element.Margin.Right,
                    element.Margin.Bottom);

                element.VerticalAlignment = VerticalAlignment.Center;
                panel.Children.Add(element);
            }
        }

        static void AddElementsLeftMargin(Panel panel, double leftMargin, params Control[] elements)
        {
            // Same rule as the vertical case, but the spacing is added to the left margin. Every
            // element is centered vertically in the row.
            Control element = elements[0];
            element.VerticalAlignment = VerticalAlignment.Center;
            panel.Children.Add(element);

            for (int i = 1; i < elements.Length; i++)
            {
                element = elements[i];

                // With leftMargin 5, an element already at left 3 ends at 8.
                element.Margin = new Thickness(
                    element.Margin.Left + leftMargin,
                    element.Margin.Top,
                    element.Margin.Right,
                    element.Margin.Bottom);

                element.VerticalAlignment = VerticalAlignment.Center;
                panel.Children.Add(element);
            }
        }

        static void AddChildToLeft(Panel panel, double leftMargin, Control leftElement)
        {
            StackPanel spPadding = new StackPanel();
            spPadding.VerticalAlignment = VerticalAlignment.Center;
            // The fixed width sets the column. A leftElement wider than leftMargin does not widen
            // it.
            spPadding.Width = leftMargin;
            spPadding.TabIndex = 0;

            if (leftElement != null)
            {
                // Right alignment places the left element against the fill element.
                leftElement.HorizontalAlignment = HorizontalAlignment.Right;
                leftElement.VerticalAlignment = VerticalAlignment.Center;
                spPadding.Children.Add(leftElement);
            }

            panel.Children.Add(spPadding);
        }

        /// <summary>
        /// Used for gaps within a group; the 30 below is used for gaps between groups.
        /// </summary>
        const double RELATED_ENTRIES_SEPARATION = 5;
        const double NON_RELATED_ENTRIES_SEPARATION = 30;
    }
}
