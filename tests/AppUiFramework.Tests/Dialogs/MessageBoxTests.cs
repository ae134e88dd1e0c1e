/*
 * Tests the static MessageBox show methods, which block until the box closes. WhenShown is
 * therefore called before each show call: it posts a callback that polls the owner's owned windows
 * until a visible box appears, then acts on the newest one. Buttons carry their DialogResult in
 * Tag, and GetButtons and Click find them by it. ShowOwner and WhenShown are also used by
 * ChooseFontDialogTests.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Threading;
using Xunit;

using MessageBox = AppUiFramework.Controls.MessageBox;

namespace AppUiFramework.Tests.Dialogs
{
    public class MessageBoxTests
    {
        [AvaloniaFact]
        public void StandardMessageShowsItsTextAndReturnsTheButtonClicked()
        {
            Window owner = ShowOwner();
            MessageBox shown = null;

            WhenShown<MessageBox>(owner, messageBox =>
            {
                shown = messageBox;
                // "No" in a YesNoCancel box maps to DialogResult.Negative.
                Click(messageBox, "No");
            });

            DialogResult result = MessageBox.ShowStandardMessage(
                owner, "Delete", "Delete the file?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

            Assert.Equal(DialogResult.Negative, result);
            Assert.Equal("Delete", shown.Title);
            Assert.Equal("Delete the file?", shown.Text);
            // The Warning icon is expected to appear as exactly one Image.
            Assert.Single(shown.GetLogicalDescendants().OfType<Image>());
        }

        [AvaloniaFact]
        public void SelectableTextAndLearnMoreAreShownBelowTheMessage()
        {
            Window owner = ShowOwner();
            string selectable = null;
            bool learnMoreShown = false;
            TextBlock learnMore = new TextBlock { Text = "Read the guide" };

            WhenShown<MessageBox>(owner, messageBox =>
            {
                // The third argument of ShowSelectableMessage is shown in a TextBox, so it can be
                // selected.
                selectable = messageBox.GetLogicalDescendants().OfType<TextBox>().Single().Text;
                Click(messageBox, "OK");
            });
            MessageBox.ShowSelectableMessage(owner, "Error", "The command failed:", "exit code 2");

            // The second WhenShown is queued only after the first box has closed, because
            // ShowSelectableMessage blocks until then.
            WhenShown<MessageBox>(owner, messageBox =>
            {
                learnMoreShown = messageBox.GetLogicalDescendants().Contains(learnMore);
                Click(messageBox, "Close");
            });
            MessageBox.ShowCustomMessageWithLearnMore(owner, "Tip", "Try this.", "Close", learnMoreContent: learnMore);

            Assert.Equal("exit code 2", selectable);
            Assert.True(learnMoreShown);
        }

        [AvaloniaFact]
        public void EachButtonSetHasItsButtonsInOrderAndEscapeGivesNone()
        {
            Window owner = ShowOwner();

            // In YesNo, "No" maps to Neutral, while in YesNoCancel it is Negative; Cancel is
            // Neutral in every set.
            foreach ((MessageBoxButtons buttons, string expected) in new[]
            {
                (MessageBoxButtons.OK, "OK:Positive"),
                (MessageBoxButtons.OKCancel, "OK:Positive Cancel:Neutral"),
                (MessageBoxButtons.YesNoCancel, "Yes:Positive No:Negative Cancel:Neutral"),
                (MessageBoxButtons.YesNo, "Yes:Positive No:Neutral")
            })
            {
                string shownButtons = null;

                WhenShown<MessageBox>(owner, messageBox =>
                {
                    shownButtons = string.Join(" ", GetButtons(messageBox).Select(b => b.Content + ":" + b.Tag));
                    // Escape closes the box without a button, so the result is None whatever
                    // buttons were shown.
                    messageBox.KeyPress(Key.Escape, RawInputModifiers.None);
                });

                Assert.Equal(DialogResult.None, MessageBox.ShowStandardMessage(owner, "Title", "Text", buttons));
                Assert.Equal(expected, shownButtons);
            }
        }

        [AvaloniaFact]
        public void OnlyTheDefaultButtonIsPrimary()
        {
            Window owner = ShowOwner();
            Button[] buttons = null;

            WhenShown<MessageBox>(owner, messageBox =>
            {
                buttons = GetButtons(messageBox);
                // Enter activates the default button, so the result is the defaultButton value,
                // Negative.
                messageBox.KeyPress(Key.Enter, RawInputModifiers.None);
            });

            DialogResult result = MessageBox.ShowCustomMessage(
                owner, "Save", "Save changes?", "Save", "Cancel", "Discard", defaultButton: DialogResult.Negative);

            Assert.Equal(DialogResult.Negative, result);
            // Of the three buttons, only the middle one is default and carries the "primary" style
            // class.
            Assert.Equal(new[] { false, true, false }, buttons.Select(b => b.IsDefault));
            Assert.Equal(new[] { false, true, false }, buttons.Select(b => b.Classes.Contains("primary")));
        }

        [AvaloniaFact]
        public void DontAskAgainStateComesBackWithTheResult()
        {
            Window owner = ShowOwner();

            WhenShown<MessageBox>(owner, messageBox =>
            {
                // The check box is set before the click, so its state comes back through the out
                // parameter.
                messageBox.DontAskMeAgain.IsChecked = true;
                Click(messageBox, "Continue");
            });

            DialogResult result = MessageBox.ShowCustomMessageWithDontShowAgainCheckBox(
                owner, "Upgrade", "A new version is ready.", "Continue", out bool dontAskAgain);

            Assert.Equal(DialogResult.Positive, result);
            Assert.True(dontAskAgain);
        }

        [AvaloniaFact]
        public async Task MessageFromAnotherThreadWaitsForTheUiThreadsResult()
        {
            Window owner = ShowOwner();
            WhenShown<MessageBox>(owner, messageBox => Click(messageBox, "Cancel"));

            // The call runs on a thread-pool thread while the dialog is shown and answered on the
            // UI thread; the awaited result is the one from the UI thread.
            DialogResult result = await Task.Run(() => MessageBox.ShowStandardMessage(
                owner, "Title", "Text", MessageBoxButtons.OKCancel));

            Assert.Equal(DialogResult.Neutral, result);
        }

        [AvaloniaFact]
        public async Task AsyncQuestionAndCopyGesture()
        {
            Window owner = ShowOwner();
            WhenShown<MessageBox>(owner, messageBox =>
            {
                // Ctrl+C copies the box as text, and the click afterwards closes it with Neutral.
                messageBox.KeyPress(Key.C, RawInputModifiers.Control);
                Click(messageBox, "Later");
            });

            DialogResult result = await MessageBox.ShowQuestionAsync(owner, "Update", "Update now?", "Now", "Later", null);

            string separator = "---------------------------";
            Assert.Equal(DialogResult.Neutral, result);
            // The expected text, one part per line: separator, title, separator, message, a blank
            // line, the buttons in brackets separated by a tab, then a closing separator.
            Assert.Equal(
                string.Join(Environment.NewLine, separator, "Update", separator, "Update now?", "", "[Now]\t[Later]", separator),
                await owner.Clipboard.GetTextAsync());
        }

        internal static Window ShowOwner()
        {
            Window owner = new Window { Width = 600, Height = 400 };
            owner.Show();
            return owner;
        }

        internal static void WhenShown<T>(Window owner, Action<T> action) where T : Window
        {
            Dispatcher.UIThread.Post(async () =>
            {
                // Polls every 10 ms with no limit, so a box that never appears leaves the show
                // call waiting.
                while (!owner.OwnedWindows.OfType<T>().Any(window => window.IsVisible))
                    await Task.Delay(10);

                // Last() takes the most recent owned box of the type.
                action(owner.OwnedWindows.OfType<T>().Last());
            }, DispatcherPriority.Background);
        }

        static Button[] GetButtons(MessageBox messageBox)
        {
            // Only buttons whose Tag is a DialogResult count, which leaves out other buttons in
            // the box.
            return messageBox.GetLogicalDescendants().OfType<Button>().Where(b => b.Tag is DialogResult).ToArray();
        }

        static void Click(MessageBox messageBox, string buttonText)
        {
            GetButtons(messageBox).Single(b => (string)b.Content == buttonText)
                .RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }
    }
}
