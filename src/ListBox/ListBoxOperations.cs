/*
 * Static helpers that read and restore an Avalonia ListBox selection by row index. SetSelectedRows
 * finds each requested entry with an optional comparer and selects the rows it finds. When none is
 * found it falls back to a default row, clamped to the last row. It and SelectRow clear the
 * existing selection before selecting.
 */
using Avalonia.Controls;
using System.Collections.Generic;

using PlasticGui.WorkspaceWindow;

namespace AppUiFramework.ListBox
{
    public static class ListBoxOperations
    {
        /// <summary>
        /// Returns an empty list when there is no selection model; each selected item is cast to T,
        /// so an item of another type throws.
        /// </summary>
        public static List<T> GetSelectedNodes<T>(Avalonia.Controls.ListBox list)
        {
            List<T> result = new List<T>();

            if (list.Selection == null)
                return result;

            foreach (T item in list.Selection.SelectedItems)
                result.Add(item);

            return result;
        }

        /// <summary>
        /// Returns -1 when nothing is selected, otherwise the selection model's SelectedIndex.
        /// </summary>
        public static int GetFirstSelectedRow(Avalonia.Controls.ListBox list)
        {
            if (list.Selection.Count == 0)
                return -1;

            return list.Selection.SelectedIndex;
        }

        /// <summary>
        /// An empty request returns at once and keeps the current selection. Entries that aren't
        /// found are skipped. The default row is used only if none of the entries was found, and a
        /// default of -1 leaves the list with nothing selected.
        /// </summary>
        public static void SetSelectedRows<T>(
            Avalonia.Controls.ListBox list,
            List<T> entriesToSelect,
            int defaultRow,
            AreSameObjectFunc<T> sameObjectFunc) where T : class
        {
            if (entriesToSelect.Count == 0)
                return;

            // The entries replace the selection, so a row selected before and not among them is
            // unselected.
            list.Selection.Clear();

            foreach (T entry in entriesToSelect)
            {
                int rowIndex = FindRowIndex(list, entry, sameObjectFunc);

                if (rowIndex == -1)
                    continue;

                list.Selection.Select(rowIndex);
            }

            if (list.Selection.Count > 0)
            {
                // Scrolls to the first restored row.
                list.ScrollIntoView(GetFirstSelectedRow(list));
                return;
            }

            if (defaultRow == -1)
                return;

            SelectDefaultRow(list, defaultRow);
        }

        /// <summary>
        /// Linear scan that returns the first matching row, or -1. Without a comparer it compares
        /// references, so equal but distinct objects do not match.
        /// </summary>
        static int FindRowIndex<T>(
            Avalonia.Controls.ListBox list,
            T target,
            AreSameObjectFunc<T> sameObjectFunc = null) where T : class
        {
            for (int rowIndex = 0; rowIndex < list.ItemCount; rowIndex++)
            {
                // Each item is cast to T before comparing, so an item of another type throws here.
                T item = (T) list.Items[rowIndex];

                bool bIsSame = sameObjectFunc == null ?
                    item == target : sameObjectFunc(item, target);

                if (bIsSame)
                    return rowIndex;
            }

            return -1;
        }

        /// <summary>
        /// A default past the end is clamped to the last row: with 10 items, 15 becomes 9. On an
        /// empty list the clamp gives -1, which CanSelectRow rejects.
        /// </summary>
        static void SelectDefaultRow(
            Avalonia.Controls.ListBox list, int defaultRow)
        {
            int itemCount = list.ItemCount;

            if (defaultRow >= itemCount)
                defaultRow = itemCount - 1;

            if (!CanSelectRow(list, defaultRow))
                return;

            SelectRow(list, defaultRow);
        }

        /// <summary>
        /// Returns false and leaves the selection untouched for an out-of-range row; otherwise
        /// replaces the selection with that row and scrolls to it.
        /// </summary>
        public static bool SelectRow(Avalonia.Controls.ListBox list, int row)
        {
            if (!CanSelectRow(list, row))
                return false;

            list.Selection.Clear();
            SelectRowImpl(list, row);
            return true;
        }

        static void SelectRowImpl(Avalonia.Controls.ListBox list, int defaultRow)
        {
            list.Selection.Select(defaultRow);
            list.ScrollIntoView(defaultRow);
        }

        /// <summary>
        /// True only for a row from 0 to ItemCount - 1 in a non-empty list.
        /// </summary>
        static bool CanSelectRow(Avalonia.Controls.ListBox list, int row)
        {
            return row >= 0 &&
                   row <= list.ItemCount - 1 &&
                   list.ItemCount != 0;
        }
    }
}
