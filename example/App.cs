/*
 * Runs the example application. Avalonia calls Initialize first, so the thread waiter and the
 * theme are set up before OnFrameworkInitializationCompleted builds any control. That method
 * stacks a title, a notice, a search box, a check box, the theme switch, the question button with
 * its answer line, a filter entry and a table of file names in one panel. It then makes the window
 * holding that panel the desktop lifetime's main window.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;

using AppUiFramework.Controls;
using AppUiFramework.DataGrid;
using AppUiFramework.DataGrid.CellPanels;
using AppUiFramework.DataGrid.Table;
using AppUiFramework.Theme;
using AppUiFramework.Threading;
using Codice.Client.Common.Threading;
using PlasticGui;
using PlasticGui.WorkspaceWindow;

namespace AppUiFramework.Example
{
    /// <summary>
    /// Starts the theme (the saved one, else light) and shows a few controls in a window whose
    /// content zooms with Ctrl+plus and Ctrl+minus.
    /// </summary>
    class App : Application
    {
        public override void Initialize()
        {
            ThreadWaiter.Initialize(new PlasticThreadWaiterBuilder());
            AppTheme.Initialize(null, new TraceTimer.Span());
        }

        public override void OnFrameworkInitializationCompleted()
        {
            Button switchButton = ControlBuilder.Buttons.CreatePrimaryButton("Switch light / dark");
            // Toggles the theme: from dark it goes to light, and from any other theme it goes to
            // dark.
            switchButton.Click += (sender, e) => AppTheme.SwitchTheme(
                AppTheme.CurrentTheme == AppTheme.Name.Dark ? AppTheme.Name.Light : AppTheme.Name.Dark);

            TextBox searchTextBox = ControlBuilder.TextBoxes.CreateSearchTextBox();
            searchTextBox.Watermark = "Search";

            TextBlock answer = ControlBuilder.TextBlocks.CreateTextBlock();
            Button askButton = ControlBuilder.Buttons.CreateButton("Ask a question");

            StackPanel panel = new StackPanel { Margin = new Thickness(20), Spacing = 12 };
            panel.Children.Add(ControlBuilder.TextBlocks.CreateTitle("AppUiFramework"));
            panel.Children.Add(ControlBuilder.Notifications.Create(
                "Ctrl+plus and Ctrl+minus zoom this window", ControlBuilder.Notifications.IconType.Information));
            panel.Children.Add(searchTextBox);
            panel.Children.Add(ControlBuilder.Checkboxes.CreateCheckBox("A check box"));
            panel.Children.Add(switchButton);
            panel.Children.Add(askButton);
            panel.Children.Add(answer);

            // Everything in panel sits under the zoom control, including the filter and the table
            // that are added to panel further down, so they zoom as well.
            PlasticWindowBase window = new PlasticWindowBase
            {
                Title = "AppUiFramework example",
                Width = 480,
                Height = 660,
                Content = new ZoomTransformControl { Child = panel }
            };

            // The single column's width of int.MaxValue makes it take the whole width, and each
            // name shows a file icon before its text. The filter keeps the names that contain the
            // typed text in any case, so typing "MD" keeps only readme.md.
            PlasticTable<string> table = new PlasticTable<string>(
                new[] { new PlasticTableColumn("Name", int.MaxValue, PlasticTableColumn.RenderType.Image | PlasticTableColumn.RenderType.Text) },
                (column, name) => new PlasticTableCell(name, PlasticImages.GetFileIcon(name)),
                name => name,
                StringComparer.Ordinal,
                new Dictionary<string, IComparer<string>> { { "Name", StringComparer.Ordinal } },
                (text, names) => names.Where(name => name.Contains(text, StringComparison.OrdinalIgnoreCase)).ToList(),
                PlasticTable<string>.SelectionType.Multiple,
                "Name",
                true,
                "example",
                new Thickness(1));
            ((IPlasticTable<string>)table).FillEntriesAndSelectRows(
                new List<string> { "readme.md", "build.sh", "theme.axaml", "main.cs", "notes.txt" }, null, null);
            // A vertical stack panel measures its children with unlimited height, so the table is
            // given a fixed height here.
            table.Table.Height = 160;

            // Panel children are laid out in the order they are added, so the filter entry appears
            // just above the table, below the answer line.
            panel.Children.Add(new FilterEntry(table, window));
            panel.Children.Add(table.Table);

            // The handler is attached only here because it needs window as the owner of the
            // message box; the answer line shows the returned value as text.
            askButton.Click += (sender, e) => answer.Text = "Clicked: " + MessageBox.ShowStandardMessage(
                window, "Question", "Keep the changes?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

            ((IClassicDesktopStyleApplicationLifetime)ApplicationLifetime).MainWindow = window;

            base.OnFrameworkInitializationCompleted();
        }
    }
}
