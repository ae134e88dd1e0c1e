/*
 * Keeps the check boxes of a tree grid in step with the checked state of its nodes and with a
 * check-all box. Activating a node sets every selected node to the opposite of that node's state.
 * Each change is written to the node first; then the cells of the node, its expanded descendants
 * and its ancestors are redrawn, and the check-all box is recomputed from all rows. Toggling the
 * check-all box instead pushes its value to every top-level source item.
 */
using System.Collections.Generic;
using Avalonia.Controls;

using PlasticGui;
using PlasticGui.WorkspaceWindow;
using Avalonia.VisualTree;
using Avalonia.Controls.Documents;
using System;

namespace AppUiFramework.DataGrid.Tree
{
    public class SelectionActivator
    {
        public SelectionActivator(TreeDataGrid tree, CheckBox checkAllButton, Func<IPlasticTreeNode, string> getNodeName)
        {
            mTree = tree;
            mCheckAllButton = checkAllButton;

            // Without a name function no pair finder is built, so only the node itself is ever
            // changed.
            if (getNodeName == null)
                return;

            mFindMetaPairFunc = BuildMetaPairFinderFunction.ForTree(getNodeName);
        }

        public void OnSelectionActivated(IPlasticTreeNode node)
        {
            // If the activated node is outside the current selection, the selection is reset to
            // just that node; otherwise the whole selection is acted on.
            TreeOperations.ClearSelectionIfSenderOutside(mTree, node);
            List<IPlasticTreeNode> selectedNodes = TreeOperations.GetSelectedNodesOfType<IPlasticTreeNode>(mTree);

            // An indeterminate (null) state counts as unchecked, so activating a partly checked
            // node checks all selected nodes.
            bool isCurrentNodeChecked = node.GetIsCheckedValue() == true;
            SetCheckBoxStates(selectedNodes, !isCurrentNodeChecked);
        }

        public void SetCheckBoxStates(IEnumerable<IPlasticTreeNode> nodes, bool isChecked)
        {
            foreach (IPlasticTreeNode node in nodes)
                SetCheckedValueForNodeAndMetaPair(mTree, node, mFindMetaPairFunc, isChecked);

            UpdateCheckUncheckAllState();
        }

        public void OnCheckUncheckAllStateChanged()
        {
            if (mCheckAllButton.IsChecked == null)
                mCheckAllButton.IsChecked = false;

            if (mCheckAllButton.IsChecked == true)
            {
                SetAllCheckedTo(mTree, true);
                return;
            }

            SetAllCheckedTo(mTree, false);
        }

        public void UpdateCheckUncheckAllState()
        {
            mCheckAllButton.IsChecked = GetIsCheckedValueForTree(mTree);
        }

        static void SetAllCheckedTo(TreeDataGrid tree, bool isChecked)
        {
            foreach (IPlasticTreeNode node in TreeOperations.GetSourceItems(tree))
            {
                SetCheckedValue(tree, node, isChecked);
            }
        }

        static void SetCheckedValueForNodeAndMetaPair(
            TreeDataGrid tree,
            IPlasticTreeNode node,
            Func<IPlasticTreeNode, IPlasticTreeNode> findMetaPairFunc,
            bool isChecked)
        {
            SetCheckedValue(tree, node, isChecked);

            if (findMetaPairFunc == null)
                return;

            IPlasticTreeNode pairMeta = findMetaPairFunc(node);
            if (pairMeta == null)
                return;

            SetCheckedValue(tree, pairMeta, isChecked);
        }

        static void SetCheckedValue(
            TreeDataGrid tree,
            IPlasticTreeNode node,
            bool isChecked)
        {
            node.SetCheckedValue(isChecked);

            // The row index is -1 when the node has no row in the source. In that case only its
            // ancestors' cells are redrawn.
            int nodeIndex = TreeOperations.FindRowIndex(tree, node);
            UpdateCellStateForNodeAndChildren(tree, nodeIndex);
            UpdateCellStateForParents(tree, node);
        }

        /// <summary>
        /// Walks rows in display order and returns the index of the last row of this node's shown
        /// subtree. Take a node at row 3 whose expanded children are a leaf and a node with two
        /// shown leaves: it visits 4, then 5, 6 and 7, and returns 7, so the next sibling sits at
        /// 8.
        /// </summary>
        static int UpdateCellStateForNodeAndChildren(TreeDataGrid tree, int currentIndex)
        {
            if (currentIndex == -1)
                return currentIndex;

            IPlasticTreeNode node = tree.GetNodeAtRow<IPlasticTreeNode>(currentIndex);

            UpdateCellStateFromIndex(tree, currentIndex, node);

            int indexToTest = currentIndex;
            if (node.GetChildrenCount() == 0 || !TreeOperations.IsExpanded(tree, node))
                return indexToTest;

            for (int i = 0; i < node.GetChildrenCount(); i++)
            {
                indexToTest = UpdateCellStateForNodeAndChildren(
                    tree, indexToTest + 1);
            }

            return indexToTest;
        }

        /// <summary>
        /// Reads each ancestor's checked value again after a child changes and redraws its cell.
        /// Ancestors without a row are skipped, but the walk still continues up to the root.
        /// </summary>
        static void UpdateCellStateForParents(TreeDataGrid tree, IPlasticTreeNode node)
        {
            IPlasticTreeNode parent = node.GetParent();
            while (parent != null)
            {
                int parentIndex = TreeOperations.FindRowIndex(tree, parent);
                if (parentIndex != -1)
                    UpdateCellStateFromIndex(tree, parentIndex, parent);

                parent = parent.GetParent();
            }
        }

        static void UpdateCellStateFromIndex(TreeDataGrid tree, int index, IPlasticTreeNode node)
        {
            UpdateCheckBoxStateFromIndex(tree, index, node.GetIsCheckedValue());

            if (node is not ICheckablePlasticTreeCategory)
                return;

            UpdateHeaderTextFromIndex(tree, index, (ICheckablePlasticTreeCategory)node);
        }

        static void UpdateCheckBoxStateFromIndex(TreeDataGrid tree, int index, bool? isChecked)
        {
            // The check box lives in column 0; when no cell exists for the row there is nothing to
            // redraw.
            Avalonia.Controls.Control cell = tree.TryGetCell(0, index);
            if (cell == null)
                return;

            var checkBox = cell.FindDescendantOfType<CheckBox>();
            checkBox.IsChecked = isChecked;
        }

        static void UpdateHeaderTextFromIndex(TreeDataGrid tree, int index, ICheckablePlasticTreeCategory node)
        {
            Avalonia.Controls.Control cell = tree.TryGetCell(0, index);
            if (cell == null)
                return;

            TextBlock textBlock = cell.FindDescendantOfType<TextBlock>();

            textBlock.Inlines = new InlineCollection { node.GetHeaderText() };
        }

        /// <summary>
        /// Returns true when every row is checked, and null for a mix. It returns false when no row
        /// is checked or the tree has no rows.
        /// </summary>
        static bool? GetIsCheckedValueForTree(TreeDataGrid tree)
        {
            if (tree.Source.Rows.Count == 0)
                return false;

            bool areAllChecked = true;
            bool isAnyChecked = false;

            // Scanning stops at the first indeterminate row, or as soon as both a checked and an
            // unchecked row have been seen. For rows true, false the second step leaves
            // areAllChecked false and isAnyChecked true, so the scan ends and the result is null.
            TreeOperations.ForeachUntilTrue(tree, node =>
            {
                bool? isChecked = node.GetIsCheckedValue();
                if (!isChecked.HasValue)
                {
                    areAllChecked = false;
                    isAnyChecked = true;
                    return true;
                }

                areAllChecked &= isChecked.Value;
                isAnyChecked |= isChecked.Value;
                return !areAllChecked && isAnyChecked;
            }
            );

            if (areAllChecked)
                return true;

            return isAnyChecked ? null : false;
        }

        readonly TreeDataGrid mTree;
        readonly CheckBox mCheckAllButton;
        readonly Func<IPlasticTreeNode, IPlasticTreeNode> mFindMetaPairFunc;
    }
}
