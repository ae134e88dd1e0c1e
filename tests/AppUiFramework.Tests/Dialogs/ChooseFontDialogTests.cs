/*
 * Exercises ChooseFontDialog through its static ChooseFontAsync. Each test queues the work it will
 * do in the dialog before awaiting the call, because the await only finishes when the dialog
 * closes. WhenLoaded waits for the shown dialog's font list to become enabled, then runs the
 * test's steps, which end by clicking OK or Cancel. The assertions use the DejaVu Sans and DejaVu
 * Sans Mono fonts, so they expect those to be installed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Media;
using Xunit;

using AppUiFramework.Dialogs;

namespace AppUiFramework.Tests.Dialogs
{
    public class ChooseFontDialogTests
    {
        [AvaloniaFact]
        public async Task ChosenFontIsPreviewedAndReturnedOnOk()
        {
            Window owner = MessageBoxTests.ShowOwner();
            TextBox preview = null;

            WhenLoaded(owner, dialog =>
            {
                dialog.FontFamiliesComboBox.SelectedItem = dialog.FontFamiliesComboBox.Items
                    .Cast<FontFamily>().First(f => f.Name == "DejaVu Sans Mono");
                // The preview TextBox is captured so the test can check, after closing, that it
                // took the chosen family.
                preview = dialog.GetLogicalDescendants().OfType<TextBox>().Single();
                Click(dialog, "OK");
            });

            // The third argument is the default font, as the restore test shows: restoring selects
            // it.
            string chosen = await ChooseFontDialog.ChooseFontAsync(
                owner, new FontFamily("DejaVu Sans"), new FontFamily("DejaVu Sans"), false);

            Assert.Equal("DejaVu Sans Mono", chosen);
            Assert.Equal("DejaVu Sans Mono", preview.FontFamily.Name);
        }

        [AvaloniaFact]
        public async Task RestoreGoesBackToTheDefaultAndCancelReturnsNull()
        {
            Window owner = MessageBoxTests.ShowOwner();
            bool restoreShown = false;
            string restored = null;

            WhenLoaded(owner, dialog =>
            {
                restoreShown = GetButton(dialog, "Restore default font").IsVisible;
                // "DejaVu Sans" is installed, so the restore button is visible and clicking it
                // selects that family.
                Click(dialog, "Restore default font");
                restored = dialog.SelectedFontFamily;
                // Cancel makes ChooseFontAsync return null even though the selection was changed.
                Click(dialog, "Cancel");
            });

            string chosen = await ChooseFontDialog.ChooseFontAsync(
                owner, new FontFamily("DejaVu Sans Mono"), new FontFamily("DejaVu Sans"), false);

            Assert.True(restoreShown);
            Assert.Equal("DejaVu Sans", restored);
            Assert.Null(chosen);
        }

        [AvaloniaFact]
        public async Task RestoreStaysHiddenWhenTheDefaultFontIsNotInstalled()
        {
            Window owner = MessageBoxTests.ShowOwner();
            bool restoreShown = true;

            WhenLoaded(owner, dialog =>
            {
                // The selection is moved before visibility is read, so the hidden restore button
                // holds after a change as well as at start.
                dialog.FontFamiliesComboBox.SelectedIndex = 1;
                restoreShown = GetButton(dialog, "Restore default font").IsVisible;
                Click(dialog, "OK");
            });

            await ChooseFontDialog.ChooseFontAsync(
                owner, new FontFamily("DejaVu Sans"), new FontFamily("No Such Font"), false);

            Assert.False(restoreShown);
        }

        [AvaloniaFact]
        public void MonospacedListHoldsOnlyFixedPitchFontsByName()
        {
            List<FontFamily> all = GetInstalledFontFamilies.OrderedByName(false).ToList();
            List<FontFamily> monospaced = GetInstalledFontFamilies.OrderedByName(true).ToList();

            // Passing true keeps only fixed-pitch families: the Mono family is listed and the
            // proportional one is not.
            Assert.Contains(monospaced, f => f.Name == "DejaVu Sans Mono");
            Assert.DoesNotContain(monospaced, f => f.Name == "DejaVu Sans");
            Assert.Contains(all, f => f.Name == "DejaVu Sans");
            // The full list must already be in the default string order of the names.
            Assert.Equal(all.Select(f => f.Name).OrderBy(n => n), all.Select(f => f.Name));
        }

        static void WhenLoaded(Window owner, Action<ChooseFontDialog> action)
        {
            MessageBoxTests.WhenShown<ChooseFontDialog>(owner, async dialog =>
            {
                // Polls at most 200 times at 20 ms, about four seconds, then runs the action even
                // if the list never became enabled.
                for (int i = 0; i < 200 && !dialog.FontFamiliesComboBox.IsEnabled; i++)
                    await Task.Delay(20);

                action(dialog);
            });
        }

        static Button GetButton(ChooseFontDialog dialog, string text)
        {
            // Single() fails the lookup if no button or more than one button has this text.
            return dialog.GetLogicalDescendants().OfType<Button>().Single(b => (string)b.Content == text);
        }

        static void Click(ChooseFontDialog dialog, string text)
        {
            GetButton(dialog, text).RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }
    }
}
