/*
 * Drives a PlasticTable hosted in a headless window through filling, filtering, header sorting,
 * saving its layout and keyboard selection, then checks the rows, cells and selection it shows.
 * The shared helpers wrap each test's steps: Show puts the table's grid on screen, and Fill loads
 * items and selection. GetRowNames and GetCellText read back what is displayed, and ClickHeader
 * sorts. Fill, GetCellText and ClickHeader each call UpdateLayout so rows and cells are realised
 * before anything is read.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.VisualTree;
using Xunit;

using AppUiFramework.DataGrid;
using AppUiFramework.DataGrid.Table;
using PlasticGui;
using PlasticGui.WorkspaceWindow;

namespace AppUiFramework.Tests.DataGrid
{
    public class PlasticTableTests
    {
        [AvaloniaFact]
        public void FillShowsTheRowsSortedWithTheGivenRowsSelected()
        {
            PlasticTable<Item> table = Show(Item.BuildTable("fill"));

            // The items go in unsorted ("carl", "ann", "bob") and come out as ann, bob, carl,
            // which shows that filling sorts the rows; cell (column 0, row 2) is then "carl".
            Fill(table, Item.List("carl", "ann", "bob"), "bob");

            Assert.Equal(new[] { "ann", "bob", "carl" }, GetRowNames(table));
            Assert.Equal("bob", table.GetSelectedRow().Name);
            Assert.Equal("carl", GetCellText(table, 0, 2));
        }

        [AvaloniaFact]
        public void FilterShowsOnlyMatchingRowsAndTheCountKeepsAll()
        {
            PlasticTable<Item> table = Show(Item.BuildTable("filter"));
            Fill(table, Item.List("ann", "bob", "dana"));

            ((IFilterableTable)table).ApplyFilter(new Filter("an"));

            // "an" matches "ann" and "dana" but not "bob", so two rows remain and "dana" is at row
            // 1.
            Assert.Equal(new[] { "ann", "dana" }, GetRowNames(table));
            Assert.Equal("dana", GetCellText(table, 0, 1));
            // The unfiltered count still includes the row the filter hid, 3 rather than 2.
            Assert.Equal(3, table.GetUnfilteredCount());

            ((IFilterableTable)table).ApplyFilter(new Filter(string.Empty));

            // An empty filter brings back all three rows.
            Assert.Equal(3, GetRowNames(table).Count);
        }

        [AvaloniaFact]
        public void SelectionIsFoundAgainAfterARefillByTheComparer()
        {
            PlasticTable<Item> table = Show(Item.BuildTable("refill"));
            Fill(table, Item.List("ann", "bob"), "bob");

            List<Item> refreshed = Item.List("ann", "bob", "carl");
            // The refill uses new Item instances, and none of them is passed as selected.
            Fill(table, refreshed);

            // Assert.Same proves that the selected row is the new "bob" object, matched to the old
            // selection by the table's comparer and not by reference.
            Assert.Same(refreshed[1], table.GetSelectedRow());

            table.SetSelectedRows(Item.List("carl"));

            Assert.Equal(new[] { "carl" }, table.GetSelectedRows().Select(item => item.Name));
        }

        [AvaloniaFact]
        public void HeaderClicksSortWithTheColumnsComparerBothWays()
        {
            PlasticTable<Item> table = Show(Item.BuildTable("sort"));
            // The second values (30, 10, 20) are ordered differently from the names, so sorting by
            // column 1 is visible in the name order.
            Fill(table, new List<Item> { new Item("a", 30), new Item("b", 10), new Item("c", 20) });

            // The first click sorts column 1 ascending: 10, 20, 30 gives b, c, a.
            ClickHeader(table, 1);

            Assert.Equal(new[] { "b", "c", "a" }, GetRowNames(table));

            // A second click on the same header reverses the order to a, c, b.
            ClickHeader(table, 1);

            Assert.Equal(new[] { "a", "c", "b" }, GetRowNames(table));
        }

        [AvaloniaFact]
        public void ColumnWidthsAndSortAreSavedAndANewTableStartsWithThem()
        {
            PlasticTable<Item> table = Show(Item.BuildTable("Saved"));
            Fill(table, Item.List("ann", "bob"));
            ((Avalonia.Controls.Models.TreeDataGrid.IUpdateColumnLayout)table.Table.Columns[0]).SetWidth(new GridLength(90));
            // Two clicks leave column 1 sorted descending, which is what the saved "size,desc"
            // entry records.
            ClickHeader(table, 1);
            ClickHeader(table, 1);
            table.Table.UpdateLayout();

            // Disposing the table is what writes its column widths and sort order to the config
            // file read below.
            table.Dispose();

            string config = File.ReadAllText(PlasticGuiConfig.GetConfigFile());
            // The table was built as "Saved" but the keys are written as "saved.", and the table
            // rebuilt with "saved" reads them back.
            Assert.Contains("saved.name.width=90", config);
            Assert.Contains("saved.sortcolumn=size,desc", config);

            // The new table is never filled or shown; it takes its width and sort from the config
            // as it is built.
            PlasticTable<Item> restored = Item.BuildTable("saved");

            Assert.Equal(90, restored.Table.Columns[0].Width.Value);
            Assert.Equal(System.ComponentModel.ListSortDirection.Descending, restored.Table.Columns[1].SortDirection);
        }

        [AvaloniaFact]
        public void SelectAllShortcutSelectsEveryRow()
        {
            PlasticTable<Item> table = Show(Item.BuildTable("all"));
            Fill(table, Item.List("ann", "bob", "carl"), "ann");
            // The key press goes to the focused element, so the grid must hold focus for Ctrl+A to
            // reach it.
            table.Table.Focus();

            TopLevel.GetTopLevel(table.Table).KeyPress(Key.A, RawInputModifiers.Control);

            Assert.Equal(3, table.GetSelectedRowsCount());
        }

        [AvaloniaFact]
        public void TypingOnTheTableSelectsByTheSearchValue()
        {
            PlasticTable<Item> table = Show(Item.BuildTable("search"));
            Fill(table, Item.List("ann", "bob", "carl"), "ann");
            table.Table.Focus();

            // Typing "c" moves the selection from "ann" to "carl".
            TopLevel.GetTopLevel(table.Table).KeyTextInput("c");

            Assert.Equal("carl", table.GetSelectedRow().Name);
        }

        internal static PlasticTable<Item> Show(PlasticTable<Item> table)
        {
            // The fixed 300 x 200 size gives the grid a bounded viewport, so rows and cells are
            // realised during layout.
            ControlBuilderTests.Show(new Border { Width = 300, Height = 200, Child = table.Table });
            return table;
        }

        /// <summary>
        /// An empty selected list selects nothing; otherwise every item whose Name is listed is
        /// selected.
        /// </summary>
        internal static void Fill(PlasticTable<Item> table, List<Item> items, params string[] selected)
        {
            ((IPlasticTable<Item>)table).FillEntriesAndSelectRows(
                items, items.Where(item => selected.Contains(item.Name)).ToList(), null);
            table.Table.UpdateLayout();
        }

        internal static List<string> GetRowNames(PlasticTable<Item> table)
        {
            // Each visible row index is mapped back to its Item, so the result follows the current
            // sort and filter.
            return Enumerable.Range(0, table.Table.Rows.Count)
                .Select(row => DataGridOperations.GetNodeAtRow<Item>(table.Table, row).Name).ToList();
        }

        internal static string GetCellText(PlasticTable<Item> table, int column, int row)
        {
            // Layout runs first so the requested cell is realised before TryGetCell looks it up.
            table.Table.UpdateLayout();
            return table.Table.TryGetCell(column, row).GetVisualDescendants().OfType<TextBlock>().First().Text;
        }

        static void ClickHeader(PlasticTable<Item> table, int column)
        {
            // Headers are taken in visual order, so the index matches the column index used by the
            // table.
            TreeDataGridColumnHeader header = table.Table.GetVisualDescendants()
                .OfType<TreeDataGridColumnHeader>().ElementAt(column);
            ControlBuilderTests.Click(header);
            table.Table.UpdateLayout();
        }
    }
}
