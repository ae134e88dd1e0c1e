/*
 * Keeps a checked-state manager, the checkboxes in column 0 and a check-all box in step.
 * Activating a row applies one new checked value to the whole selection, and the row becomes the
 * selection when it wasn't in it. The same value also reaches each node's meta pair found by
 * mFindMetaPairFunc, and the check-all box is then recomputed. Toggling the check-all box goes the
 * other way, setting every source item.
 */
using System.Collections.Generic;

using Avalonia.Controls;
using Avalonia.VisualTree;

using PlasticGui.WorkspaceWindow;

namespace AppUiFramework.DataGrid.Table
{
    public class SelectionActivator<T> where T : class
    {
        public SelectionActivator(
            TreeDataGrid table,
            CheckBox checkAllButton,
            CheckedStateManager<T> checkedStateManager,
            System.Func<T, string> getNodeName)
        {
            mTable = table;
            mCheckAllButton = checkAllButton;
            mCheckedStateManager = checkedStateManager;
            mFindMetaPairFunc = BuildMetaPairFinderFunction.ForTable<T>(
                getNodeName);
        }

        public void OnSelectionActivated(T node)
        {
            TableOperations.ClearSelectionIfSenderOutside(mTable, node);

            // The new value is the inverse of the activated node's. E.g. if it is checked and two
            // other selected rows are unchecked, all three end up unchecked.
            bool isChecked = !mCheckedStateManager.GetCheckedValue(node);

            foreach (T selectedNode in DataGridOperations.GetSelectedNodes<T>(mTable))
            {
                SetCheckedValue(
                    mTable, mCheckedStateManager, selectedNode, mFindMetaPairFunc, isChecked);
            }

            UpdateCheckUncheckAllState();
        }

        public void OnCheckUncheckAllStateChanged()
        {
            // IsChecked is a nullable bool, so an indeterminate (null) state counts as unchecking
            // all.
            if (mCheckAllButton.IsChecked == true)
            {
                SetAllCheckedTo(mTable, mCheckedStateManager, true);
                return;
            }

            SetAllCheckedTo(mTable, mCheckedStateManager, false);
        }

        void UpdateCheckUncheckAllState()
        {
            // Checked only when the checked count equals the row count: 5 of 5 gives checked, 4 of
            // 5 unchecked.
            mCheckAllButton.IsChecked = mCheckedStateManager.GetCheckedItemsCount() ==
                mTable.Rows.Count;
        }

        static void SetAllCheckedTo(
            TreeDataGrid table, CheckedStateManager<T> checkedStateManager, bool isChecked)
        {
            // No meta-pair function is passed here, because every item is set anyway.
            foreach (T node in TableOperations.GetSourceItems<T>(table))
            {
                SetCheckedValue(
                    table,
                    checkedStateManager,
                    node,
                    null,
                    isChecked);
            }
        }

        static void SetCheckedValue(
            TreeDataGrid table,
            CheckedStateManager<T> checkedStateManager,
            T node,
            System.Func<IEnumerable<T>, T, T> findMetaPairFunc,
            bool isChecked)
        {
            UpdateCheckedStateForNode(
                table, checkedStateManager, node, isChecked);

            if (findMetaPairFunc == null)
                return;

            // The meta pair is looked up among all source items and gets the same checked value as
            // the node.
            T nodeMetaPair = findMetaPairFunc(
                TableOperations.GetSourceItems<T>(table), node);

            if (nodeMetaPair == null)
                return;

            UpdateCheckedStateForNode(
                table, checkedStateManager, nodeMetaPair, isChecked);
        }

        static void UpdateCheckedStateForNode(
            TreeDataGrid table,
            CheckedStateManager<T> checkedStateManager,
            T node,
            bool isChecked)
        {
            checkedStateManager.Update(node, isChecked);
            UpdateNodeState(table, node, isChecked);
        }

        static void UpdateNodeState(
            TreeDataGrid table, T node, bool isChecked)
        {
            // A node not in any row only has its manager state updated.
            int nodeIndex = TableOperations.FindRowIndex(table, node);

            if (nodeIndex == -1)
                return;

            UpdateNodeStateFromIndex(table, nodeIndex, isChecked);
        }

        static void UpdateNodeStateFromIndex(
            TreeDataGrid table, int nodeIndex, bool isChecked)
        {
            // With no cell control for that row, for example one not realized, only the manager
            // state changes.
            Control cell = table.TryGetCell(0, nodeIndex);

            if (cell == null)
                return;

            // Expects the first column's cell to contain a CheckBox.
            var checkbox = cell.FindDescendantOfType<CheckBox>();

            checkbox.IsChecked = isChecked;
        }

        readonly TreeDataGrid mTable;
        readonly CheckBox mCheckAllButton;
        readonly CheckedStateManager<T> mCheckedStateManager;
        readonly System.Func<IEnumerable<T>, T, T> mFindMetaPairFunc;
    }
}
