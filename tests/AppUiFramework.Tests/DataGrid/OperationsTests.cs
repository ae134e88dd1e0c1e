/*
 * Tests of the table and list helpers. DataGridOperations moves the selection row by row and picks
 * a row from a given list. ListBoxOperations restores a list box's selection through a caller's
 * comparison. ProcessDataGridEvent passes context and double-tap events to their handlers only
 * when they come from rows. Input is sent to the table's top level at a cell's centre, and the
 * nested Menu counts the popups requested.
 */
using System.Collections.Generic;
using System.Linq;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.VisualTree;
using Xunit;

using AppUiFramework.DataGrid;
using AppUiFramework.DataGrid.Table;
using AppUiFramework.ListBox;

namespace AppUiFramework.Tests.DataGrid
{
    public class OperationsTests
    {
        [AvaloniaFact]
        public void RowsAreWalkedAndTheNearestSurvivorIsFoundAfterARefresh()
        {
            PlasticTable<Item> table = PlasticTableTests.Show(Item.BuildTable("walk"));
            List<Item> items = Item.List("a", "b", "c", "d");
            PlasticTableTests.Fill(table, items, "b");

            // "b" is selected after Fill, so the next row is "c".
            Assert.True(DataGridOperations.SelectNextOrFirstRow(table.Table));
            Assert.Equal("c", table.GetSelectedRow().Name);
            // Two steps back from "c" reach "a", the first row, from which there is no previous
            // row.
            Assert.True(DataGridOperations.SelectPreviousRow(table.Table));
            Assert.True(DataGridOperations.SelectPreviousRow(table.Table));
            Assert.False(DataGridOperations.CanSelectPreviousRow(table.Table));
            // With only d in the list the result is d. With a and c in it the result is a, the row
            // selected at this point.
            Assert.Equal(new[] { items[3] },
                DataGridOperations.GetSelectedOrNearestNode(table.Table, items, new List<Item> { items[3] }));
            Assert.Equal(new[] { items[0] },
                DataGridOperations.GetSelectedOrNearestNode(table.Table, items, new List<Item> { items[0], items[2] }));
        }

        [AvaloniaFact]
        public void ListBoxSelectionIsRestoredByTheComparer()
        {
            Avalonia.Controls.ListBox list = new Avalonia.Controls.ListBox
            {
                ItemsSource = new[] { "ann", "bob", "carl" },
                SelectionMode = SelectionMode.Multiple
            };
            ControlBuilderTests.Show(list);

            // The comparison lowercases the target, so "BOB" and "CARL" select "bob" and "carl".
            // The first selected row is then index 1.
            ListBoxOperations.SetSelectedRows(list, new List<string> { "BOB", "CARL" }, 0,
                (item, target) => item == target.ToLowerInvariant());

            Assert.Equal(new[] { "bob", "carl" }, ListBoxOperations.GetSelectedNodes<string>(list));
            Assert.Equal(1, ListBoxOperations.GetFirstSelectedRow(list));

            // "dana" matches no item. The test expects only "carl" selected afterwards.
            ListBoxOperations.SetSelectedRows(list, new List<string> { "dana" }, 7, (item, target) => item == target);

            Assert.Equal(new[] { "carl" }, ListBoxOperations.GetSelectedNodes<string>(list));
        }

        [AvaloniaFact]
        public void DoubleTapAndMenuWorkOnRowsButNotOnTheHeader()
        {
            PlasticTable<Item> table = PlasticTableTests.Show(Item.BuildTable("events"));
            PlasticTableTests.Fill(table, Item.List("ann"));
            Menu menu = new Menu();
            int doubleTaps = 0;
            // Both handlers go through ProcessDataGridEvent, which gets the table, the menu or
            // action, and the event.
            table.Table.ContextRequested += (sender, e) => ProcessDataGridEvent.ContextRequested(table.Table, menu, table.Table, e);
            table.Table.DoubleTapped += (sender, e) => ProcessDataGridEvent.DoubleTapped(table.Table, () => doubleTaps++, e);
            TopLevel window = TopLevel.GetTopLevel(table.Table);
            TextBlock headerText = table.Table.GetVisualDescendants().OfType<TreeDataGridColumnHeader>().First()
                .GetVisualDescendants().OfType<TextBlock>().First();
            Point row = Center(table.Table.TryGetCell(0, 0), window);

            // A context request raised from the header text must not open the menu.
            headerText.RaiseEvent(new ContextRequestedEventArgs());

            Assert.Equal(0, menu.Popups);

            // A right click on the first row's cell opens the menu once. The two left clicks that
            // follow count as one double tap.
            RightClick(window, row);
            window.MouseDown(row, MouseButton.Left, RawInputModifiers.None);
            window.MouseUp(row, MouseButton.Left);
            window.MouseDown(row, MouseButton.Left, RawInputModifiers.None);
            window.MouseUp(row, MouseButton.Left);

            Assert.Equal(1, menu.Popups);
            Assert.Equal(1, doubleTaps);
        }

        /// <summary>
        /// Converts the centre of a laid-out control to the top level's coordinates, where the
        /// input is sent.
        /// </summary>
        static Point Center(Control control, TopLevel window)
        {
            return control.TranslatePoint(new Point(control.Bounds.Width / 2, control.Bounds.Height / 2), window).Value;
        }

        static void RightClick(TopLevel window, Point point)
        {
            window.MouseDown(point, MouseButton.Right);
            window.MouseUp(point, MouseButton.Right);
        }

        /// <summary>
        /// Counts Popup calls without showing anything.
        /// </summary>
        class Menu : ProcessDataGridEvent.IPlasticContextMenu
        {
            internal int Popups;

            void ProcessDataGridEvent.IPlasticContextMenu.Popup(Control control, Point position)
            {
                Popups++;
            }
        }
    }
}
