/*
 * Tests of FilterEntry and its helpers. A filter entry is tied to a table and a window; Ctrl+F
 * focuses it, and typed text filters the table's rows only after typing pauses. TextMatches splits
 * text into matching and non-matching runs, and CalcTextSize measures text widths for a
 * TextBlock's font.
 */
using System.Linq;
using System.Threading.Tasks;

using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.LogicalTree;
using Xunit;

using AppUiFramework.DataGrid.CellPanels;
using AppUiFramework.DataGrid.Table;
using PlasticGui;

namespace AppUiFramework.Tests.DataGrid
{
    public class FilterEntryTests
    {
        [AvaloniaFact]
        public async Task TypingFiltersTheTableOnceTheKeysPause()
        {
            PlasticTable<Item> table = Item.BuildTable("typing");
            StackPanel panel = new StackPanel();
            Window window = ControlBuilderTests.Show(panel);
            FilterEntry filterEntry = new FilterEntry(table, window);
            panel.Children.Add(filterEntry);
            panel.Children.Add(new Border { Width = 300, Height = 200, Child = table.Table });
            PlasticTableTests.Fill(table, Item.List("ann", "bob", "dana"));
            TextBox textBox = filterEntry.GetLogicalDescendants().OfType<TextBox>().Single();

            window.KeyPress(Key.F, RawInputModifiers.Control);
            // The short wait gives the focus change time to happen before it is checked.
            await Task.Delay(50);

            Assert.True(textBox.IsFocused);

            window.KeyTextInput("a");
            window.KeyTextInput("n");

            // Right after typing, all 3 rows are still there, because the filter has not run yet.
            Assert.Equal(3, PlasticTableTests.GetRowNames(table).Count);

            await Task.Delay(500);

            // Item's filter is an ordinal Name.Contains, so "an" keeps "ann" and "dana" and drops
            // "bob".
            Assert.Equal(new[] { "ann", "dana" }, PlasticTableTests.GetRowNames(table));

            // Clearing brings all 3 rows back at once, with no pause.
            filterEntry.ClearFilterAndApplyImmediately();

            Assert.Equal(3, PlasticTableTests.GetRowNames(table).Count);
        }

        [AvaloniaFact]
        public void MatchesSplitTheTextAndWidthsAreMeasured()
        {
            // Matching ignores case, so both "ad" and "AD" in "Readme.AD" are marked. The text
            // around them stays in order as unmatched runs.
            Assert.Equal(
                new[] { ("Re", false), ("ad", true), ("me.", false), ("AD", true) },
                TextMatches.Get("Readme.AD", "ad").Select(m => (m.Text, m.Matches)));
            // A null filter gives the whole text as one unmatched run.
            Assert.Equal(new[] { ("text", false) }, TextMatches.Get("text", null).Select(m => (m.Text, m.Matches)));

            ICalcTextSize calc = new CalcTextSize(new TextBlock { FontSize = 12 });
            float shortWidth = calc.GetTextWidth("ab");

            Assert.True(shortWidth > 0);
            // Widths add up: "abab" measures twice "ab", to 1 decimal place.
            Assert.Equal(2 * shortWidth, calc.GetTextWidth("abab"), 1);
        }
    }
}
