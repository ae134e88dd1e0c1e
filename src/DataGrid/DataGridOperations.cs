/*
 * Extension and helper methods that read and move the row selection of a TreeDataGrid. Selected
 * nodes come from RowSelection.SelectedItems and are cast to the caller's type. Row movement works
 * on display row indexes: GetFirstSelectedRow turns the selected model index into a row, and
 * SelectRowImpl turns a row back into a model index before selecting it. Every selecting method
 * goes through CanSelectRow, so out-of-range rows are turned down with a false result. A
 * successful select also schedules scrolling that row into view.
 */
using System.Collections.Generic;

using Avalonia.Controls;
using Avalonia.Controls.Models.TreeDataGrid;
using Avalonia.Threading;
using AppUiFramework.Threading;

namespace AppUiFramework.DataGrid
{
    public static class DataGridOperations
    {
        /// <summary>
        /// The row index must be a valid displayed row, and that row's model must be a T.
        /// </summary>
        public static T GetNodeAtRow<T>(this Avalonia.Controls.TreeDataGrid dataGrid, int targetRow)
        {
            return (T)dataGrid.Rows[targetRow].Model;
        }

        public static T GetFirstSelectedNode<T>(Avalonia.Controls.TreeDataGrid dataGrid)
        {
            List<T> selectedNodes = GetSelectedNodes<T>(dataGrid);
            // With nothing selected the result is default(T), which is null for reference types.
            if (selectedNodes.Count == 0)
                return default(T);

            return selectedNodes[0];
        }

        public static List<T> GetSelectedNodes<T>(Avalonia.Controls.TreeDataGrid dataGrid)
        {
            List<T> result = new List<T>();

            // With no selection model there is nothing selected, so the empty list is returned.
            if (dataGrid.RowSelection == null)
                return result;

            foreach (T selectedItem in dataGrid.RowSelection.SelectedItems)
                result.Add(selectedItem);

            return result;
        }

        /// <summary>
        /// Picks what to keep selected after the node list changes from existingNodes to newNodes.
        /// If any selected node survives, the selection is kept; otherwise the result is the
        /// nearest surviving neighbour of the first selected node. Example: existing [A,B,C,D],
        /// newNodes [A,D], B selected: B is gone and is not last, so the forward scan B, C, D
        /// returns [D]. With D selected and newNodes [A], D is last, so the backward scan D, C, B,
        /// A returns [A].
        /// </summary>
        public static List<T> GetSelectedOrNearestNode<T>(
            Avalonia.Controls.TreeDataGrid dataGrid,
            List<T> existingNodes,
            List<T> newNodes)
        {
            List<T> selectedNodes = GetSelectedNodes<T>(dataGrid);
            if (selectedNodes.Count == 0)
                return selectedNodes;

            foreach (T selectedNode in selectedNodes)
            {
                if (newNodes.Contains(selectedNode))
                    return selectedNodes;
            }

            int selectedIndex = existingNodes.IndexOf(selectedNodes[0]);

            // The first selected node is not in existingNodes, so there is no position to search
            // from.
            if (selectedIndex == -1)
                return new List<T>();

            if (selectedIndex == existingNodes.Count - 1)
            {
                for (int i = selectedIndex; i >= 0; i--)
                {
                    if (newNodes.Contains(existingNodes[i]))
                        return new List<T>() { existingNodes[i] };
                }
            }
            else
            {
                for (int i = selectedIndex; i < existingNodes.Count; i++)
                {
                    if (newNodes.Contains(existingNodes[i]))
                        return new List<T>() { existingNodes[i] };
                }
            }

            // No node on the scanned side survives; the other side is not searched.
            return new List<T>();
        }

        public static int GetFirstSelectedRow(Avalonia.Controls.TreeDataGrid dataGrid)
        {
            // -1 stands for no selection, and callers add or subtract one from it.
            // SelectNextOrFirstRow then lands on row 0, while SelectPreviousRow asks for -2, which
            // CanSelectRow rejects.
            if (dataGrid.RowSelection.Count == 0)
                return -1;

            IndexPath firstIndexPathSelected = dataGrid.RowSelection.SelectedIndex;
            return dataGrid.Source.Rows.ModelIndexToRowIndex(firstIndexPathSelected);
        }

        public static bool CanSelectNextRow(Avalonia.Controls.TreeDataGrid dataGrid)
        {
            return CanSelectRow(dataGrid, GetFirstSelectedRow(dataGrid) + 1);
        }

        public static bool CanSelectPreviousRow(Avalonia.Controls.TreeDataGrid dataGrid)
        {
            return CanSelectRow(dataGrid, GetFirstSelectedRow(dataGrid) - 1);
        }

        public static bool SelectNextOrFirstRow(Avalonia.Controls.TreeDataGrid dataGrid)
        {
            return SelectRow(dataGrid, GetFirstSelectedRow(dataGrid) + 1);
        }

        public static bool SelectPreviousRow(Avalonia.Controls.TreeDataGrid dataGrid)
        {
            return SelectRow(dataGrid, GetFirstSelectedRow(dataGrid) - 1);
        }

        public static bool SelectRow(Avalonia.Controls.TreeDataGrid dataGrid, int row)
        {
            if (!CanSelectRow(dataGrid, row))
                return false;

            // Clearing first leaves only the new row selected.
            dataGrid.RowSelection.Clear();
            SelectRowImpl(dataGrid, row);
            return true;
        }

        internal static void SelectDefaultRow(Avalonia.Controls.TreeDataGrid dataGrid, int defaultRow)
        {
            int rowAmount = dataGrid.Source.Rows.Count;

            // Clamps past-the-end requests to the last row: with 5 rows, a defaultRow of 9 becomes
            // 4. A negative defaultRow is not clamped and is rejected below.
            if (defaultRow >= rowAmount)
                defaultRow = rowAmount - 1;

            if (!CanSelectRow(dataGrid, defaultRow))
                return;

            SelectRow(dataGrid, defaultRow);
        }

        static void SelectRowImpl(Avalonia.Controls.TreeDataGrid dataGrid, int defaultRow)
        {
            dataGrid.RowSelection.Select(dataGrid.Rows.RowIndexToModelIndex(defaultRow));

            // Scrolling is queued at background priority, so it runs after pending higher-priority
            // dispatcher work. The null check skips it if there is no rows presenter by then.
            PlasticDispatcher.InvokeAsync(() => dataGrid.RowsPresenter?.BringIntoView(defaultRow),
                DispatcherPriority.Background);
        }

        static bool CanSelectRow(
            Avalonia.Controls.TreeDataGrid dataGrid,
            int row)
        {
            // Valid rows run from 0 to Count - 1 of the source rows; with no rows, every index
            // fails.
            return row >= 0
                && row <= dataGrid.Source.Rows.Count - 1
                && dataGrid.Source.Rows.Count != 0;
        }
    }
}
