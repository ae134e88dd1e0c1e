/*
 * Static selection helpers for a TreeDataGrid over a flat source. Rows are found by scanning every
 * row in order and reading its node. Row indexes are mapped to model index paths before selecting.
 * SetSelectedRows replaces the selection with rows matching the given entries, then either queues
 * a scroll to the first selected row or falls back to a default row.
 */
using System.Collections.Generic;
using System.Linq;

using Avalonia.Controls;
using Avalonia.Controls.Models.TreeDataGrid;
using Avalonia.Controls.Selection;
using Avalonia.Threading;
using Avalonia.VisualTree;

using AppUiFramework.Threading;
using PlasticGui;

namespace AppUiFramework.DataGrid.Table
{
    public static class TableOperations
    {
        public static IEnumerable<T> GetSourceItems<T>(TreeDataGrid table) where T : class
        {
            return ((FlatTreeDataGridSource<T>)table.Source).Items;
        }

        /// <summary>
        /// A node already in the selection leaves it alone. Otherwise that node becomes the only
        /// selected row, and a node found in no row leaves the selection as it was.
        /// </summary>
        public static void ClearSelectionIfSenderOutside<T>(
            TreeDataGrid tree, T node) where T : class
        {
            List<T> selectedNodes = DataGridOperations.GetSelectedNodes<T>(tree);

            if (selectedNodes.Contains(node))
                return;

            IndexPath newSelectedNode = FindModelIndex(tree, node);

            if (newSelectedNode == NOT_FOUND_MODEL_INDEX)
                return;

            tree.RowSelection.Clear();
            tree.RowSelection.Select(newSelectedNode);
        }

        public static bool HasSelectedRows(TreeDataGrid tree)
        {
            if (tree.RowSelection == null)
                return false;

            return tree.RowSelection.Count > 0;
        }

        public static void SetSelectedRows<T>(
            TreeDataGrid table,
            List<T> entriesToSelect,
            int defaultRow,
            IEqualityComparer<T> sameObjectComparer) where T : class
        {
            // An empty list returns early: the selection is untouched and no default row is
            // applied.
            if (entriesToSelect.Count == 0)
                return;

            // The set uses the given comparer, so entries match rows by that comparer rather than
            // by reference.
            HashSet<T> entriesSet = new HashSet<T>(entriesToSelect, sameObjectComparer);

            // Changes are batched, so the clear and the selects are reported together at
            // EndBatchUpdate.
            table.RowSelection.BeginBatchUpdate();

            try
            {
                // The entries replace the selection, so a row selected before and not among them
                // is unselected.
                table.RowSelection.Clear();

                for (int idx = 0; idx < table.Source.Rows.Count; idx++)
                {
                    T entryFromRow = DataGridOperations.GetNodeAtRow<T>(table, idx);

                    if (!entriesSet.Contains(entryFromRow))
                        continue;

                    // Selection works on model indexes, which can differ from row positions once
                    // rows are sorted.
                    IndexPath rowIndex = table.Source.Rows.RowIndexToModelIndex(idx);

                    table.RowSelection.Select(rowIndex);
                }
            }
            finally
            {
                table.RowSelection.EndBatchUpdate();
            }

            if (table.RowSelection.Count > 0)
            {
                // The scroll is queued at Background priority, after higher-priority dispatcher
                // work such as layout.
                PlasticDispatcher.InvokeAsync(() =>
                    table.RowsPresenter?.BringIntoView(
                       DataGridOperations.GetFirstSelectedRow(table)),
                    DispatcherPriority.Background);

                return;
            }

            // -1 means no row was selected before, so the selection stays empty.
            if (defaultRow == -1)
                return;

            DataGridOperations.SelectDefaultRow(table, defaultRow);
        }

        /// <summary>
        /// Linear scan using node.Equals, not a custom comparer; returns -1 when no row holds
        /// target.
        /// </summary>
        internal static int FindRowIndex<T>(TreeDataGrid table, T target) where T : class
        {
            for (int idx = 0; idx < table.Source.Rows.Count; idx++)
            {
                T node = DataGridOperations.GetNodeAtRow<T>(table, idx);

                if (node.Equals(target))
                    return idx;
            }

            return -1;
        }

        static IndexPath FindModelIndex<T>(TreeDataGrid table, T target) where T : class
        {
            int iRowIndex = FindRowIndex(table, target);

            if (iRowIndex == -1)
                return NOT_FOUND_MODEL_INDEX;

            return table.Source.Rows.RowIndexToModelIndex(iRowIndex);
        }

        internal static void SelectAllRows(TreeDataGrid table)
        {
            // Clears first, then selects every row index from 0 to Rows.Count - 1 in one batch.
            table.RowSelection.Clear();

            table.RowSelection.BeginBatchUpdate();

            try
            {
                for (int i = 0; i < table.Rows.Count; i++)
                    table.RowSelection.Select(i);
            }
            finally
            {
                table.RowSelection.EndBatchUpdate();
            }
        }

        /// <summary>
        /// Sentinel meaning "no row", compared by equality with results of FindModelIndex.
        /// </summary>
        static readonly IndexPath NOT_FOUND_MODEL_INDEX = new IndexPath(-1);
    }
}
