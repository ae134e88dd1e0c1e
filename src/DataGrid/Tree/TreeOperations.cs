/*
 * Static helpers that treat a TreeDataGrid whose source is a HierarchicalTreeDataGridSource of
 * IPlasticTreeNode as a flat list of rows. Most lookups scan those rows linearly. Before
 * selecting, expanding or collapsing, a row index (a position in that list) is converted to a
 * model IndexPath with RowIndexToModelIndex. Not-found is signalled by -1, both as an int row
 * index and as an IndexPath converted from -1, and callers compare against that value.
 */
using System;
using System.Collections.Generic;
using Avalonia.Controls;
using Avalonia.Controls.Selection;
using Avalonia.Controls.Models.TreeDataGrid;
using PlasticGui;


namespace AppUiFramework.DataGrid.Tree
{
    public static class TreeOperations
    {
        /// <summary>
        /// Returns a predicate that ignores its arguments and answers true for every node;
        /// BuildExpandNoneFunction is its counterpart that always answers false.
        /// </summary>
        public static Func<IPlasticTree, IPlasticTreeNode, bool> BuildExpandAllFunction()
        {
            return (tree, node) =>
            {
                return true;
            };
        }

        public static Func<IPlasticTree, IPlasticTreeNode, bool> BuildExpandNoneFunction()
        {
            return (tree, node) =>
            {
                return false;
            };
        }

        public static bool HasSelectedRows(TreeDataGrid tree)
        {
            // A grid without a row selection model reports no selection rather than failing.
            ITreeSelectionModel selection = tree.RowSelection;

            if (selection == null)
                return false;

            return selection.Count > 0;
        }

        public static int GetSelectedRowsCount(TreeDataGrid tree)
        {
            ITreeSelectionModel selection = tree.RowSelection;

            if (selection == null)
                return 0;

            return selection.Count;
        }

        public static List<T> GetSelectedNodesOfType<T>(TreeDataGrid tree)
        {
            List<T> result = new List<T>();
            ITreeSelectionModel selection = tree.RowSelection;

            if (selection == null)
                return result;

            // Each selected item is cast to IPlasticTreeNode and kept only if it is also a T; the
            // cast through object lets the unconstrained T be converted.
            foreach (object item in selection.SelectedItems)
            {
                IPlasticTreeNode node = (IPlasticTreeNode)item;
                if (node is T)
                {
                    result.Add((T)(object)node);
                }
            }

            return result;
        }

        public static IEnumerable<IPlasticTreeNode> GetSourceItems(TreeDataGrid tree)
        {
            // Returns the source's top-level items, not the flattened rows, so nested nodes are
            // reached only through their parents.
            return ((HierarchicalTreeDataGridSource<IPlasticTreeNode>)tree.Source).Items;
        }

        public static IPlasticTreeNode GetFirstNode(TreeDataGrid tree)
        {
            // Returns null for an empty grid instead of indexing row 0.
            if (tree.Source.Rows.Count == 0)
                return null;

            return ((HierarchicalRow<IPlasticTreeNode>)tree.Source.Rows[0]).Model;
        }

        public static IPlasticTreeNode GetFirstItemThatMatches(
            TreeDataGrid tree, Func<IPlasticTreeNode, bool> func)
        {
            foreach (IRow item in tree.Source.Rows)
            {
                HierarchicalRow<IPlasticTreeNode> row = (HierarchicalRow<IPlasticTreeNode>)item;
                if (!func(row.Model))
                    continue;

                return row.Model;
            }
            return null;
        }

        /// <summary>
        /// Like GetFirstItemThatMatches, but returns the row index, or -1 when no row matches.
        /// </summary>
        public static int GetFirstIndexThatMatches(TreeDataGrid tree, Func<IPlasticTreeNode, bool> func)
        {
            for (int i = 0; i < tree.Source.Rows.Count; i++)
            {
                HierarchicalRow<IPlasticTreeNode> row = (HierarchicalRow<IPlasticTreeNode>)tree.Source.Rows[i];
                if (!func(row.Model))
                    continue;

                return i;
            }
            return -1;
        }

        public static void ForeachUntilTrue(TreeDataGrid tree, Func<IPlasticTreeNode, bool> func)
        {
            // Calls func on each row model in row order and stops at the first one for which it
            // returns true.
            for (int i = 0; i < tree.Source.Rows.Count; i++)
            {
                HierarchicalRow<IPlasticTreeNode> row = (HierarchicalRow<IPlasticTreeNode>)tree.Source.Rows[i];
                if (func(row.Model))
                    break;
            }
        }

        /// <summary>
        /// Returns the model path of the target's row, or -1 converted to IndexPath when the target
        /// has no row.
        /// </summary>
        public static IndexPath FindModelIndex(
            TreeDataGrid tree,
            IPlasticTreeNode target,
            AreSameObjectFunc<IPlasticTreeNode> sameObjectFunc = null)
        {
            int rowIndex = FindRowIndex(tree, target, sameObjectFunc);

            if (rowIndex == -1)
                return -1;

            return tree.Source.Rows.RowIndexToModelIndex(rowIndex);
        }

        public static int FindRowIndex(
            TreeDataGrid tree,
            IPlasticTreeNode target,
            AreSameObjectFunc<IPlasticTreeNode> sameObjectFunc = null)
        {
            for (int i = 0; i < tree.Source.Rows.Count; i++)
            {
                IPlasticTreeNode node = DataGridOperations.GetNodeAtRow<IPlasticTreeNode>(tree, i);
                // Without a comparer, nodes are matched by reference; otherwise the supplied
                // comparer decides.
                bool isSame = sameObjectFunc == null ? node == target : sameObjectFunc(node, target);
                if (isSame)
                    return i;
            }
            return -1;
        }

        public static IndexPath Select(
            TreeDataGrid tree,
            IPlasticTreeNode node,
            AreSameObjectFunc<IPlasticTreeNode> sameObjectFunc = null)
        {
            IndexPath index = FindModelIndex(tree, node, sameObjectFunc);
            // A target with no row leaves the selection untouched and returns -1.
            if (index == (IndexPath)(-1))
                return -1;

            tree.RowSelection.Select(index);
            return index;
        }

        public static void SelectNodesOfType<T>(TreeDataGrid tree)
        {
            // The selection is cleared first, then all matching rows are added inside a batch so
            // change notifications are grouped. The finally block ends the batch even if a
            // selection call throws.
            tree.RowSelection.Clear();
            tree.RowSelection.BeginBatchUpdate();
            try
            {
                for (int i = 0; i < tree.Source.Rows.Count; i++)
                {
                    HierarchicalRow<IPlasticTreeNode> row = (HierarchicalRow<IPlasticTreeNode>)tree.Source.Rows[i];
                    if (row.Model is T)
                        tree.RowSelection.Select(tree.Rows.RowIndexToModelIndex(i));
                }
            }
            finally
            {
                tree.RowSelection.EndBatchUpdate();
            }
        }

        public static void ClearSelectionIfSenderOutside(
            TreeDataGrid tree, IPlasticTreeNode node)
        {
            List<IPlasticTreeNode> selectedNodes = GetSelectedNodesOfType<IPlasticTreeNode>(tree);
            // Activating a node already in the selection keeps a multi-selection intact. Otherwise
            // the selection is replaced by that single node, and a node with no row leaves it as
            // is.
            if (selectedNodes.Contains(node))
                return;

            IndexPath senderIndex = FindModelIndex(tree, node);
            if (senderIndex == (IndexPath)(-1))
                return;

            tree.RowSelection.Clear();
            tree.RowSelection.Select(senderIndex);
        }

        public static void Expand(
            TreeDataGrid tree,
            IPlasticTreeNode target,
            AreSameObjectFunc<IPlasticTreeNode> sameObjectFunc = null)
        {
            // Leaves have nothing to expand, so they are skipped before the row scan.
            if (target.GetChildrenCount() == 0)
                return;

            Expand(tree, FindModelIndex(tree, target, sameObjectFunc));
        }

        public static void Expand(TreeDataGrid tree, IndexPath modelIndex)
        {
            if (modelIndex == (IndexPath)(-1))
                return;

            ((HierarchicalTreeDataGridSource<IPlasticTreeNode>)tree.Source)
                .Expand(modelIndex);
        }

        public static void Collapse(
            TreeDataGrid tree,
            IPlasticTreeNode target,
            AreSameObjectFunc<IPlasticTreeNode> sameObjectFunc = null)
        {
            IndexPath modelIndex = FindModelIndex(tree, target, sameObjectFunc);
            if (modelIndex == (IndexPath)(-1))
                return;

            ((HierarchicalTreeDataGridSource<IPlasticTreeNode>)tree.Source)
                .Collapse(modelIndex);
        }

        public static bool IsExpanded(TreeDataGrid tree, IPlasticTreeNode target)
        {
            IndexPath modelIndex = FindModelIndex(tree, target);
            if (modelIndex == (IndexPath)(-1))
                return false;

            // The row whose model path equals the target's path supplies the expanded flag; a
            // target with no row counts as collapsed.
            foreach (IRow item in tree.Source.Rows)
            {
                HierarchicalRow<IPlasticTreeNode> row = (HierarchicalRow<IPlasticTreeNode>)item;
                if (row.ModelIndexPath != modelIndex)
                    continue;

                return row.IsExpanded;
            }

            return false;
        }
    }
}
