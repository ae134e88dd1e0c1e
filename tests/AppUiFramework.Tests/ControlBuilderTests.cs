/*
 * Headless Avalonia tests for the ControlBuilder factories, entries packing, paste handling and
 * grid column animation, plus the Show and Click helpers that the other test classes reuse. Most
 * tests build a control, host it with Show so it has a window and finished layout, then read its
 * brushes, bounds or text. The async tests have to wait, because paste and animation finish only
 * after the call that starts them returns.
 */
using System.Threading.Tasks;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Layout;
using Xunit;

using AppUiFramework.Theme;

namespace AppUiFramework.Tests
{
    public class ControlBuilderTests
    {
        [AvaloniaFact]
        public void PrimaryButtonIsDrawnWithThePrimaryStyle()
        {
            Button button = ControlBuilder.Buttons.CreatePrimaryButton("Save");
            // The button is put in a window before its Background is read, so that theme styles
            // have been applied to it.
            Show(button);

            Assert.Same(ThemeBrushes.GetBrush(ThemeBrushes.Name.HighlightBrush), button.Background);
        }

        [AvaloniaFact]
        public void NotificationRowShowsTheSeverityIconBeforeItsText()
        {
            Panel row = ControlBuilder.Notifications.Create("Saved", ControlBuilder.Notifications.IconType.Success);

            Image icon = Assert.IsType<Image>(row.Children[0]);
            TextBlock text = Assert.IsType<TextBlock>(row.Children[1]);

            // The icon's colour is checked by rendering its image and reading the pixel at (8, 8).
            Assert.Equal(ThemeBrushes.GetBrushColor(ThemeBrushes.Name.IconSuccessBrush), Rendering.GetPixel(icon.Source, 8, 8));
            Assert.Equal("Saved", text.Text);
            Assert.Equal(ThemeFontSizes.GetFontSize(ThemeFontSizes.Name.H5FontSize), text.FontSize);
        }

        [AvaloniaFact]
        public void EntriesPanelDocksTheLabelLeftAndTheButtonsRightOfTheFill()
        {
            TextBlock label = new TextBlock { Text = "Name", Width = 50 };
            TextBox fill = new TextBox();
            Button button = new Button { Content = "...", Width = 30 };

            // The label is 50 wide and the button 30. With the panel forced to 300, the test
            // expects the fill between them and the button's right edge exactly on the panel's
            // edge at 300.
            Panel panel = EntriesPacker.CreateEntriesHPanel(10, label, fill, button);
            // The width is set before Show, so the first layout pass already uses 300 rather than
            // the window's 400.
            panel.Width = 300;
            Show(panel);

            Assert.True(label.Bounds.Right <= fill.Bounds.Left);
            Assert.True(fill.Bounds.Right <= button.Bounds.Left);
            Assert.Equal(300, button.Bounds.Right);
        }

        [AvaloniaFact]
        public async Task PasteInASingleLineBoxTurnsNewlinesAndTabsIntoSpaces()
        {
            TextBox textBox = ControlBuilder.TextBoxes.CreateTextBox("[]");
            Window window = Show(textBox);
            // The clipboard holds a CRLF pair, a tab and a lone LF. The expected "[a b c d]" means
            // each of them, the two-character CRLF included, becomes one space.
            await window.Clipboard.SetTextAsync("a\r\nb\tc\nd");

            // An empty selection between the brackets makes Paste insert rather than replace. The
            // caret ends at 1 + 7 = 8, just after the pasted "a b c d".
            textBox.SelectionStart = 1;
            textBox.SelectionEnd = 1;
            textBox.Paste();

            // Paste completes after the clipboard read, so the loop polls up to 20 times, 10 ms
            // apart, until the text changes.
            for (int i = 0; i < 20 && textBox.Text == "[]"; i++)
                await Task.Delay(10);

            Assert.Equal("[a b c d]", textBox.Text);
            Assert.Equal(8, textBox.CaretIndex);
        }

        [AvaloniaFact]
        public async Task ColumnAnimationCollapsesAndRestoresTheColumn()
        {
            Grid grid = new Grid { ColumnDefinitions = new ColumnDefinitions("200,*") };
            Show(grid);
            ColumnDefinition column = grid.ColumnDefinitions[0];

            ControlAnimation.ForGrid.MinimizeColumn(column, null, null, grid);
            await RenderFrames();

            // After the frames the column has collapsed to a width of 0. ExpandColumn then has to
            // bring back both the 200 width and the 50 minimum.
            Assert.Equal(0, column.Width.Value);

            ControlAnimation.ForGrid.ExpandColumn(column, 200, 50, null, null, grid);
            await RenderFrames();

            Assert.Equal(200, column.Width.Value);
            Assert.Equal(50, column.MinWidth);
        }

        /// <summary>
        /// Forces 20 render timer ticks, 15 ms apart, about 300 ms in all. This is how animations
        /// driven by the render timer get to run in these headless tests.
        /// </summary>
        static async Task RenderFrames()
        {
            for (int i = 0; i < 20; i++)
            {
                AvaloniaHeadlessPlatform.ForceRenderTimerTick();
                await Task.Delay(15);
            }
        }

        /// <summary>
        /// Sends a left press and release at the control's centre, converted to top-level
        /// coordinates. The control must already be shown and laid out: TranslatePoint gives null
        /// otherwise, and .Value then throws.
        /// </summary>
        internal static void Click(Control control)
        {
            TopLevel topLevel = TopLevel.GetTopLevel(control);
            Point center = control.TranslatePoint(new Point(control.Bounds.Width / 2, control.Bounds.Height / 2), topLevel).Value;

            topLevel.MouseDown(center, MouseButton.Left);
            topLevel.MouseUp(center, MouseButton.Left);
        }

        /// <summary>
        /// Manual sizing keeps the window at 400 by 300 whatever the content. Left and top content
        /// alignment lets the control keep its own size instead of stretching.
        /// </summary>
        internal static Window Show(Control content)
        {
            Window window = new Window
            {
                Content = content,
                Width = 400,
                Height = 300,
                SizeToContent = SizeToContent.Manual,
                HorizontalContentAlignment = HorizontalAlignment.Left,
                VerticalContentAlignment = VerticalAlignment.Top
            };
            window.Show();
            // Runs measure and arrange now, so Bounds are valid as soon as Show returns.
            window.UpdateLayout();
            return window;
        }
    }
}
