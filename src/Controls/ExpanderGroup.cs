/*
 * Provides a grid that stacks expanders in auto-sized rows and keeps their row heights and borders
 * consistent as they open and close. Add appends a row and an expander together and subscribes to
 * the expander's property changes. When IsExpanded changes, that row becomes star-sized if
 * expanded or auto-sized if collapsed, so expanded sections share the leftover height. The next
 * expander's top border and the last expander's bottom border are then adjusted, and subclasses
 * hear about the change through OnExpanderStateChanged. Dispose unsubscribes each expander and
 * empties the list but leaves the expanders in the grid.
 */
using System;
using System.Collections.Generic;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;

using Codice.Client.Common.Threading;

namespace AppUiFramework.Controls
{
    public class ExpanderGroup : Grid
    {
        public IReadOnlyList<Expander> Expanders
        {
            get { return mExpanders; }
        }

        public void Expand(int index)
        {
            // Indexes outside 0 to Count - 1 throw instead of reaching the list.
            if (index < 0 || index >= mExpanders.Count)
                throw new ArgumentOutOfRangeException("index");

            mExpanders[index].IsExpanded = true;
        }

        public void ExpandAll()
        {
            foreach (Expander expander in mExpanders)
            {
                expander.IsExpanded = true;
            }
        }

        public void Collapse(int index)
        {
            if (index < 0 || index >= mExpanders.Count)
                throw new ArgumentOutOfRangeException("index");

            mExpanders[index].IsExpanded = false;
        }

        public void CollapseAll()
        {
            foreach (Expander expander in mExpanders)
            {
                expander.IsExpanded = false;
            }
        }

        public void Add(Control header, Control content)
        {
            RowDefinitions.Add(new RowDefinition()
            { Height = GridLength.Auto });

            Expander expander = CreateExpander(header, content);
            // The row and the expander are added in the same call, so an expander's position in
            // mExpanders matches its grid row, which OnExpanderChanged relies on.
            SetRow(expander, RowDefinitions.Count - 1);
            expander.PropertyChanged += Expander_PropertyChanged;

            Children.Add(expander);
            mExpanders.Add(expander);
        }

        public virtual void Dispose()
        {
            foreach (Expander expander in mExpanders)
            {
                expander.PropertyChanged -= Expander_PropertyChanged;
            }
            mExpanders.Clear();
        }

        void OnExpanderChanged(Avalonia.Controls.Expander expander)
        {
            // Uses the list position as the row index; the third expander added changes
            // RowDefinitions[2].
            int expanderIndex = mExpanders.IndexOf(expander);

            RowDefinitions[expanderIndex].Height = expander.IsExpanded ?
                GridLength.Star :
                GridLength.Auto;

            SetupNextExpanderBorderThickness(expander, expanderIndex);
            SetupLastExpanderBorderThickness();

            OnExpanderStateChanged(expanderIndex, expander.IsExpanded);
        }

        void SetupNextExpanderBorderThickness(
            Avalonia.Controls.Expander expander, int index)
        {
            // The last expander has no expander below it, so nothing is changed.
            if (index >= mExpanders.Count - 1)
                return;

            // The expander below an expanded one also gets a top border, (0,1,0,1), which
            // separates it from the content above; when the one above collapses it returns to a
            // bottom-only border.
            mExpanders[index + 1].BorderThickness = expander.IsExpanded ?
                new Thickness(0, 1, 0, 1) :
                new Thickness(0, 0, 0, 1);
        }

        void SetupLastExpanderBorderThickness()
        {
            bool isAnyOtherExpanderExpanded = IsAnyOtherExpanded(mExpanders.Count - 1);

            bool isLastExpanderExpanded =
                mExpanders[mExpanders.Count - 1].IsExpanded;

            // The last expander shows its bottom border when no other expander is open or when it
            // is open itself; with three expanders and only the first open, the last loses its
            // bottom border.
            bool isLastBorderThicknessVisible =
                !isAnyOtherExpanderExpanded || isLastExpanderExpanded;

            mExpanders[mExpanders.Count - 1].BorderThickness = isLastBorderThicknessVisible ?
                mExpanders[mExpanders.Count - 1].BorderThickness.WithBottom(1) :
                mExpanders[mExpanders.Count - 1].BorderThickness.WithBottom(0);
        }

        bool IsAnyOtherExpanded(int index)
        {
            for (int i = 0; i < mExpanders.Count; i++)
            {
                if (i == index)
                    continue;

                if (mExpanders[i].IsExpanded)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// An empty hook that runs after the row height and borders are updated, receiving the
        /// expander's index and new state.
        /// </summary>
        protected virtual void OnExpanderStateChanged(
            int index,
            bool isExpanded)
        {
        }

        void Expander_PropertyChanged(object sender, AvaloniaPropertyChangedEventArgs e)
        {
            if (e.Property != Avalonia.Controls.Expander.IsExpandedProperty)
                return;

            // Exceptions from the layout update go to ExceptionsHandler instead of escaping the
            // property-changed event.
            try
            {
                OnExpanderChanged((Avalonia.Controls.Expander)sender);
            }
            catch (Exception ex)
            {
                ExceptionsHandler.HandleException(ex);
            }
        }

        static Expander CreateExpander(Control header, Control content)
        {
            // Each new expander starts with square corners and a bottom-only border, which the
            // border updates above then adjust.
            Expander expander = ControlBuilder.Expanders.CreateExpander(content);
            expander.CornerRadius = new CornerRadius(0);
            expander.BorderThickness = new Thickness(0, 0, 0, 1);

            expander.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            expander.VerticalContentAlignment = VerticalAlignment.Stretch;
            expander.Header = header;

            return expander;
        }

        readonly List<Expander> mExpanders = new List<Expander>();
    }
}
