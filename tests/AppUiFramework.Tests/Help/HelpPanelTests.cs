/*
 * Tests HelpPanel built for a view, with markup-formatted entries, action and help links, history
 * navigation and the option to disable all help. ShowPanel registers the entries as the view's
 * related help, builds and shows the panel, and sets the parameter "branch" to "main". It then
 * shows one entry and forces render frames so the editor has laid out its text. The assertions
 * read the editor's visual-line elements to check formatting and links, and ClickText clicks a
 * piece of text with the mouse at its on-screen position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.VisualTree;
using AvaloniaEdit;
using AvaloniaEdit.Document;
using AvaloniaEdit.Rendering;
using Xunit;

using AppUiFramework.Help;
using PlasticGui;
using PlasticGui.Help;
using PlasticGui.Help.Actions;
using PlasticGui.Help.ShowHelp;

namespace AppUiFramework.Tests.Help
{
    public class HelpPanelTests
    {
        [AvaloniaFact]
        public async Task EntryIsShownWithItsFormatsLinksAndParameters()
        {
            (HelpPanel panel, TextEditor editor) = await ShowPanel(new HelpEntry(
                "branches", "Branches",
                "[title]Branches[/title]\nWork on [em]{branch}[/em] with [code]checkout[/code].[note] Saved.[/note] [link=action:create]Create one[/link]"));

            // The markup tags are removed, {branch} is replaced by its parameter value, and the
            // title keeps its line break.
            Assert.Equal("Branches\nWork on main with checkout. Saved. Create one", editor.Text);
            // The shown panel is 320 high; after OK it drops to 0.
            Assert.Equal(320, panel.Height);
            // Each formatted run and the link becomes its own element, in text order; the note
            // keeps its leading space.
            Assert.Equal(new[] { "Branches", "main", "checkout", " Saved.", "Create one" },
                GetElements(editor).Select(element => GetText(editor, element)));
            Assert.IsAssignableFrom<VisualLineLinkText>(GetElements(editor).Last());
        }

        [AvaloniaFact]
        public async Task LinksRunTheActionOrMoveToAnotherEntryAndBackAndForthWalkTheHistory()
        {
            int created = 0;
            HelpEntry merges = new HelpEntry("merges", "Merges", "How to merge.");
            (HelpPanel panel, TextEditor editor) = await ShowPanel(
                new HelpEntry("start", "Start", "[link=action:create]Create[/link] or read [link=help:merges]merges[/link]."),
                new Dictionary<HelpAction, Action> { { new HelpAction("create"), () => created++ } },
                merges);
            // The tests take buttons[0] as back and buttons[1] as forward, as the asserts below
            // show.
            List<Button> buttons = panel.GetLogicalDescendants().OfType<Button>().ToList();

            Assert.False(buttons[0].IsVisible);

            // The action link calls the "create" action, and the help link moves to the "merges"
            // entry, which must be one of the view's related entries.
            ClickText(editor, "Create");
            ClickText(editor, "merges");

            Assert.Equal(1, created);
            Assert.Same(merges, panel.HelpEntry);
            Assert.True(buttons[0].IsVisible && buttons[0].IsEnabled);
            // After the first move there is something to go back to but nothing ahead, so back is
            // enabled and forward is not.
            Assert.False(buttons[1].IsEnabled);

            buttons[0].RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

            // Back returns to the start entry and enables forward.
            Assert.Equal("start", panel.HelpEntry.Id);
            Assert.True(buttons[1].IsEnabled);

            buttons[1].RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

            Assert.Same(merges, panel.HelpEntry);
        }

        [AvaloniaFact]
        public async Task OkSavesDisableAllHelpAndHidesThePanel()
        {
            (HelpPanel panel, TextEditor editor) = await ShowPanel(new HelpEntry("ok", "Ok", "Some help."));
            // Checking the panel's only check box before OK is what turns on DisableAllHelp.
            panel.GetLogicalDescendants().OfType<CheckBox>().Single().IsChecked = true;

            panel.GetLogicalDescendants().OfType<Button>().Single(b => "OK".Equals(b.Content)).RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            await RenderFrames();

            Assert.True(PlasticGuiConfig.Get().Configuration.DisableAllHelp);
            Assert.Contains("DisableAllHelp=True", File.ReadAllText(PlasticGuiConfig.GetConfigFile()));
            Assert.Equal(0, panel.Height);
            Assert.Equal(string.Empty, editor.Text);

            // The setting is reset and saved because the configuration is shared and persisted
            // across tests.
            PlasticGuiConfig.Get().Configuration.DisableAllHelp = false;
            PlasticGuiConfig.Get().Save();
        }

        static async Task<(HelpPanel, TextEditor)> ShowPanel(
            HelpEntry entry, Dictionary<HelpAction, Action> actions = null, params HelpEntry[] related)
        {
            ViewType view = new ViewType("branches-view");
            // RelatedHelp is keyed by view, so each call replaces the entries from earlier tests
            // and adds the shown entry to them.
            PlasticHelpRelatedViews.RelatedHelp[view] = related.Append(entry).ToList();
            HelpPanel panel = HelpPanel.BuildForPlastic(view, actions ?? new Dictionary<HelpAction, Action>(), "OK");
            ControlBuilderTests.Show(new DockPanel { Width = 600, Height = 400, Children = { panel } });

            IHelpPanel helpPanel = panel;
            helpPanel.InitForView(view, new Dictionary<string, string> { { "branch", "main" } });
            helpPanel.UpdateHelp(entry);
            helpPanel.Show();
            await RenderFrames();

            return (panel, panel.GetVisualDescendants().OfType<TextEditor>().Single());
        }

        static async Task RenderFrames()
        {
            // 20 render ticks 15 ms apart, about 300 ms, give the panel and editor time to lay
            // out.
            for (int i = 0; i < 20; i++)
            {
                AvaloniaHeadlessPlatform.ForceRenderTimerTick();
                await Task.Delay(15);
            }
        }

        static IEnumerable<VisualLineElement> GetElements(TextEditor editor)
        {
            editor.UpdateLayout();
            return editor.TextArea.TextView.VisualLines.SelectMany(line => line.Elements)
                .Where(element => element is VisualLineLinkText || element.GetType().Name == "VisualLineHelpFormatText");
        }

        static string GetText(TextEditor editor, VisualLineElement element)
        {
            VisualLine line = editor.TextArea.TextView.VisualLines.First(l => l.Elements.Contains(element));
            // The element's document offset is its line's start offset plus its offset within the
            // line.
            return editor.Document.GetText(line.FirstDocumentLine.Offset + element.RelativeTextOffset, element.DocumentLength);
        }

        static void ClickText(TextEditor editor, string text)
        {
            TextView textView = editor.TextArea.TextView;
            // The offset plus one lands inside the word's first character rather than on the
            // boundary before it.
            TextLocation location = editor.Document.GetLocation(editor.Text.IndexOf(text) + 1);
            // The scroll offset is subtracted to turn the document position into a position in the
            // text view.
            Point point = textView.GetVisualPosition(new TextViewPosition(location), VisualYPosition.LineMiddle) - textView.ScrollOffset;
            TopLevel window = TopLevel.GetTopLevel(editor);
            Point inWindow = textView.TranslatePoint(point, window).Value;

            window.MouseDown(inWindow, MouseButton.Left);
            window.MouseUp(inWindow, MouseButton.Left);
        }
    }
}
