/*
 * Exercises TreeOperations and check-box cells on a hierarchical TreeDataGrid built over the
 * test's own Node model. ShowTree builds one expander column whose cells come from
 * PlasticTableCellBuilder with a check box and text; checking a box only forwards the node to the
 * onChecked callback. The check state shown for a parent is not stored: Node derives it from its
 * children each time it is asked. The second test wires a SelectionActivator to that callback and
 * checks how parents, meta files and the check-all box follow a click.
 */
using System.Collections.Generic;
using System.Linq;

using Avalonia.Controls;
using Avalonia.Controls.Models.TreeDataGrid;
using Avalonia.Controls.Templates;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.VisualTree;
using Xunit;

using AppUiFramework.DataGrid.CellPanels;
using AppUiFramework.DataGrid.Tree;
using PlasticGui;

using RenderType = AppUiFramework.DataGrid.PlasticTableColumn.RenderType;

namespace AppUiFramework.Tests.DataGrid
{
    public class TreeTests
    {
        [AvaloniaFact]
        public void TreeOperationsFindSelectExpandAndCollapseNodes()
        {
            Node src = new Node("src", new Node("a.cs"), new Node("b.cs"));
            TreeDataGrid tree = ShowTree(null, src, new Node("readme"));

            // Expanding puts the rows in the order src, a.cs, b.cs, readme, so b.cs is at row 2.
            TreeOperations.Expand(tree, src);

            Assert.True(TreeOperations.IsExpanded(tree, src));
            Assert.Equal(2, TreeOperations.FindRowIndex(tree, src.Children[1]));

            TreeOperations.Select(tree, src.Children[1]);

            Assert.Same(src.Children[1], TreeOperations.GetSelectedNodesOfType<IPlasticTreeNode>(tree).Single());

            TreeOperations.Collapse(tree, src);

            Assert.False(TreeOperations.IsExpanded(tree, src));
            // A collapsed node's children are not rows, so looking one up gives -1.
            Assert.Equal(-1, TreeOperations.FindRowIndex(tree, src.Children[1]));
            Assert.Same(src, TreeOperations.GetFirstNode(tree));
        }

        [AvaloniaFact]
        public void ParentShowsMixedChildrenAsIndeterminateAndMetaFilesFollow()
        {
            CheckBox checkAll = new CheckBox { IsThreeState = true };
            // Children[1] is "a.cs.meta", which sits between a.cs and b.cs, at row 2 once src is
            // expanded.
            Node src = new Node("src", new Node("a.cs"), new Node("a.cs.meta"), new Node("b.cs"));
            SelectionActivator activator = null;
            // The lambda captures the activator variable, which is assigned on the next line; it
            // is only read when a box is clicked, after the assignment.
            TreeDataGrid tree = ShowTree(node => activator.OnSelectionActivated(node), src);
            activator = new SelectionActivator(tree, checkAll, node => ((Node)node).Name);
            TreeOperations.Expand(tree, src);
            tree.UpdateLayout();

            // Clicking a.cs at row 1 also checks a.cs.meta at row 2, as the asserts show, while
            // b.cs stays unchecked.
            ClickCheckBox(tree, 1);

            Assert.True(src.Children[1].GetIsCheckedValue());
            // With two children checked and one not, src reports null, the indeterminate state,
            // and the three-state check-all box follows it.
            Assert.Null(GetCheckBox(tree, 0).IsChecked);
            Assert.True(GetCheckBox(tree, 2).IsChecked);
            Assert.Null(checkAll.IsChecked);

            // Checking b.cs at row 3 completes the children, so src and check-all both become
            // true.
            ClickCheckBox(tree, 3);

            Assert.True(GetCheckBox(tree, 0).IsChecked);
            Assert.True(checkAll.IsChecked);
        }

        static TreeDataGrid ShowTree(System.Action<IPlasticTreeNode> onChecked, params Node[] roots)
        {
            // The template returns no control for a null node. The checked callback ignores the
            // new value and passes on only the node.
            HierarchicalTreeDataGridSource<IPlasticTreeNode> source = new HierarchicalTreeDataGridSource<IPlasticTreeNode>(roots)
            {
                Columns =
                {
                    new HierarchicalExpanderColumn<IPlasticTreeNode>(
                        new TemplateColumn<IPlasticTreeNode>("Name", new FuncDataTemplate<IPlasticTreeNode>((node, _) => node == null ? null :
                            PlasticTableCellBuilder.CreateCellControl(
                                RenderType.CheckBox | RenderType.Text,
                                new PlasticTableCell[]
                                {
                                    new CheckablePlasticTableCell<IPlasticTreeNode>(
                                        node.GetIsCheckedValue(), ((Node)node).Name, null,
                                        PlasticTableCell.StyleType.Normal, PlasticTableCell.ColorType.Regular,
                                        (checkedNode, isChecked) => onChecked(checkedNode))
                                },
                                HorizontalAlignment.Left,
                                node))),
                        node => ((Node)node).Children)
                }
            };
            TreeDataGrid tree = new TreeDataGrid { Source = source, Width = 300, Height = 200 };
            ControlBuilderTests.Show(tree);
            return tree;
        }

        static CheckBox GetCheckBox(TreeDataGrid tree, int row)
        {
            tree.UpdateLayout();
            // Single() fails the test if a cell holds no check box or more than one.
            return tree.TryGetCell(0, row).GetVisualDescendants().OfType<CheckBox>().Single();
        }

        static void ClickCheckBox(TreeDataGrid tree, int row)
        {
            // Raises the routed Click event directly, so the handlers for it run without simulated
            // pointer input.
            GetCheckBox(tree, row).RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }

        /// <summary>
        /// A program's tree model: a parent is checked when all its children are.
        /// </summary>
        class Node : IPlasticTreeNode
        {
            internal readonly string Name;
            internal readonly List<Node> Children;

            internal Node(string name, params Node[] children)
            {
                Name = name;
                // The constructor links each child back to this node, so GetParent on a child
                // returns the node that created it; a root's parent stays null.
                Children = children.ToList();
                foreach (Node child in Children)
                    child.mParent = this;
            }

            public IPlasticTreeNode GetParent()
            {
                return mParent;
            }

            public int GetChildrenCount()
            {
                return Children.Count;
            }

            public IPlasticTreeNode GetChild(int index)
            {
                return Children[index];
            }

            /// <summary>
            /// A leaf returns its own flag, and a parent ignores its own flag and combines its
            /// children recursively. Example: children true, true and false give null; all true
            /// gives true; all false gives false.
            /// </summary>
            public bool? GetIsCheckedValue()
            {
                if (Children.Count == 0)
                    return mIsChecked;

                if (Children.All(child => child.GetIsCheckedValue() == true))
                    return true;

                return Children.All(child => child.GetIsCheckedValue() == false) ? false : null;
            }

            /// <summary>
            /// The value is pushed down to every descendant, so setting a parent makes its derived
            /// state match.
            /// </summary>
            public void SetCheckedValue(bool isChecked)
            {
                mIsChecked = isChecked;
                foreach (Node child in Children)
                    child.SetCheckedValue(isChecked);
            }

            bool mIsChecked;
            Node mParent;
        }
    }
}
