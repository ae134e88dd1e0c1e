/*
 * Tests of table cells, built through Item.BuildTable with a cell function that picks a cell type
 * per column. Cells are looked up as TryGetCell(column, row), then searched in the visual tree for
 * the control each render type should produce. The second test wires checkable cells, a
 * CheckedStateManager and a SelectionActivator together and drives them through the cell check
 * boxes.
 */
using System.Collections.Generic;
using System.Linq;

using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.VisualTree;
using Xunit;

using AppUiFramework.Controls;
using AppUiFramework.DataGrid;
using AppUiFramework.DataGrid.CellPanels;
using AppUiFramework.DataGrid.Table;
using AppUiFramework.Theme;

using RenderType = AppUiFramework.DataGrid.PlasticTableColumn.RenderType;

namespace AppUiFramework.Tests.DataGrid
{
    public class CellsTests
    {
        [AvaloniaFact]
        public void EachRenderTypeShowsItsPartOfTheCell()
        {
            List<string> linkClicks = new List<string>();
            IImage icon = PlasticImages.Name.IconFile.GetImage();
            // Name gets a 12 by 12 icon with bold red right-aligned text, Owner an avatar, Open a
            // green link that records its row, and any other column a badge 40 wide.
            PlasticTable<Item> table = PlasticTableTests.Show(Item.BuildTable(
                "cells",
                (column, item) => column switch
                {
                    "Name" => new PlasticTableCell(item.Name, icon, 12, 12, PlasticTableCell.StyleType.Bold,
                        PlasticTableCell.ColorType.Red, PlasticTableCell.Alignment.Right),
                    "Owner" => new PlasticTableCell(item.Name, "owner-" + item.Name),
                    "Open" => new ClickablePlasticTableCell<Item>(true, "open", PlasticTableCell.StyleType.Normal,
                        PlasticTableCell.ColorType.Green, row => linkClicks.Add(row.Name)),
                    _ => new BadgePlasticTableCell("new", null, Colors.Blue, 40)
                },
                new PlasticTableColumn("Name", 80, RenderType.Image | RenderType.Text),
                new PlasticTableColumn("Owner", 80, RenderType.Avatars),
                new PlasticTableColumn("Open", 60, RenderType.Link),
                new PlasticTableColumn("State", 60, RenderType.Badge)));
            PlasticTableTests.Fill(table, Item.List("ann", "bob"));

            // Column 0 of row 1 is "bob", the second item.
            Control name = table.Table.TryGetCell(0, 1);
            Image image = name.GetVisualDescendants().OfType<Image>().Single();
            TextBlock text = name.GetVisualDescendants().OfType<TextBlock>().Single();
            AvatarImage avatar = table.Table.TryGetCell(1, 1).GetVisualDescendants().OfType<AvatarImage>().Single();
            Button link = table.Table.TryGetCell(2, 1).GetVisualDescendants().OfType<Button>().Single();
            BadgePanel badge = table.Table.TryGetCell(3, 0).GetVisualDescendants().OfType<BadgePanel>().Single();

            // The link in row 1 receives its row's item, so the recorded name is "bob".
            link.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

            Assert.Same(icon, image.Source);
            Assert.Equal(12, image.Width);
            Assert.Equal(("bob", FontWeight.Bold, TextAlignment.Right), (text.Text, text.FontWeight, text.TextAlignment));
            // ColorType.Red is drawn with TextErrorBrush and ColorType.Green, in the link, with
            // TextSuccessBrush.
            Assert.Same(ThemeBrushes.GetBrush(ThemeBrushes.Name.TextErrorBrush), text.Foreground);
            Assert.Equal("owner-bob", avatar.UserName);
            Assert.Same(ThemeBrushes.GetBrush(ThemeBrushes.Name.TextSuccessBrush), link.Foreground);
            Assert.Equal(new[] { "bob" }, linkClicks);
            Assert.Equal(40, badge.Width);
            Assert.True(badge.IsVisible);
        }

        [AvaloniaFact]
        public void CheckingARowChecksTheSelectionAndItsMetaCompanion()
        {
            CheckedStateManager<Item> checkedItems = new CheckedStateManager<Item>();
            CheckBox checkAll = new CheckBox();
            // The cell callback refers to the activator, but the activator needs the table. It is
            // declared as null first and assigned once the table exists; the lambda captures the
            // variable, not its value.
            SelectionActivator<Item> activator = null;
            PlasticTable<Item> table = PlasticTableTests.Show(Item.BuildTable(
                "checks",
                (column, item) => new CheckablePlasticTableCell<Item>(
                    checkedItems.GetCheckedValue(item), item.Name, null,
                    PlasticTableCell.StyleType.Normal, PlasticTableCell.ColorType.Regular,
                    (row, isChecked) => activator.OnSelectionActivated(row)),
                new PlasticTableColumn("Name", int.MaxValue, RenderType.CheckBox | RenderType.Text)));
            activator = new SelectionActivator<Item>(table.Table, checkAll, checkedItems, item => item.Name);
            List<Item> items = Item.List("a.txt", "a.txt.meta", "b.txt", "c.txt");
            PlasticTableTests.Fill(table, items, "c.txt");

            // Checking "a.txt" also checks its companion "a.txt.meta". Two of four items checked
            // leaves the check-all box unchecked.
            ClickCheckBox(table, 0);

            Assert.Equal(new[] { "a.txt", "a.txt.meta" }, checkedItems.GetCheckedItems().Select(i => i.Name).OrderBy(n => n));
            Assert.True(GetCheckBox(table, 1).IsChecked);
            Assert.False(checkAll.IsChecked);

            // With every row selected, checking one row checks the whole selection. All 4 are then
            // checked, and the check-all box follows.
            table.SelectAll();
            ClickCheckBox(table, 2);

            Assert.Equal(4, checkedItems.GetCheckedItemsCount());
            Assert.True(checkAll.IsChecked);

            // Clearing the check-all box only takes effect through OnCheckUncheckAllStateChanged.
            // That call must clear every item and the check boxes drawn in the cells.
            checkAll.IsChecked = false;
            activator.OnCheckUncheckAllStateChanged();

            Assert.False(checkedItems.HasCheckedItems());
            Assert.False(GetCheckBox(table, 3).IsChecked);
        }

        /// <summary>
        /// Returns the single CheckBox in column 0 of the given row.
        /// </summary>
        static CheckBox GetCheckBox(PlasticTable<Item> table, int row)
        {
            return table.Table.TryGetCell(0, row).GetVisualDescendants().OfType<CheckBox>().Single();
        }

        /// <summary>
        /// Raising Click does not toggle a check box by itself. The state is flipped first so the
        /// handler sees what a real click would leave.
        /// </summary>
        static void ClickCheckBox(PlasticTable<Item> table, int row)
        {
            CheckBox checkBox = GetCheckBox(table, row);
            checkBox.IsChecked = !checkBox.IsChecked;
            checkBox.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }
    }
}
