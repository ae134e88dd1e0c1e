/*
 * Modal dialog that lets the user pick an installed font family and previews it in a sample text
 * box. ChooseFontAsync builds the dialog, awaits it and returns the chosen family name only when
 * OK closed it, otherwise null. Installed fonts load through a thread waiter. Until its completion
 * callback runs, the list, the sample and OK stay disabled, and the callback does nothing if the
 * dialog has closed meanwhile. Handlers are attached through an EventExceptionsCatcher in
 * BuildComponents and detached in Dispose, which the using block in ChooseFontAsync triggers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Styling;

using AppUiFramework.Exceptions;

namespace AppUiFramework.Dialogs
{
    public class ChooseFontDialog : PlasticDialog, IDisposable
    {
        /// <summary>
        /// Name of the family last applied by SetCurrentFontFamily; null until one is set.
        /// </summary>
        public string SelectedFontFamily { get { return mSelectedFontFamily; } }
        public ComboBox FontFamiliesComboBox { get => mFontFamiliesComboBox; }

        public static async Task<string> ChooseFontAsync(
            Avalonia.Controls.Window window,
            FontFamily currentFontFamily,
            FontFamily defaultFontFamily,
            bool showOnlyMonospacedFonts)
        {
            using (ChooseFontDialog dialog = new ChooseFontDialog(
                currentFontFamily, defaultFontFamily, showOnlyMonospacedFonts))
            {
                // Only the OK button closes with Positive; Cancel closes with Neutral, so that and
                // any other close return null.
                DialogResult dlgResult = await dialog.ShowDialog<DialogResult>(window);
                if (dlgResult != DialogResult.Positive)
                    return null;
                return dialog.SelectedFontFamily;
            }
        }

        public ChooseFontDialog(
            FontFamily currentFontFamily,
            FontFamily defaultFontFamily,
            bool showOnlyMonospacedFonts)
        {
            Title = PlasticGui.PlasticLocalization.GetString(
                PlasticGui.PlasticLocalization.Name.EditorFontSelectFont);

            Width = DIALOG_WIDTH;
            Height = DIALOG_HEIGHT;
            // Manual sizing keeps the fixed width and height instead of fitting the content.
            SizeToContent = SizeToContent.Manual;

            BuildComponents(currentFontFamily, defaultFontFamily, showOnlyMonospacedFonts);
        }

        protected override void OnClosed(EventArgs e)
        {
            // Read by the font-loading callback, which may finish after the window has closed.
            mIsClosed = true;

            base.OnClosed(e);
        }

        /// <summary>
        /// Explicit, so it runs only through IDisposable, as at the end of the using block in
        /// ChooseFontAsync; it removes the handlers added in BuildComponents.
        /// </summary>
        void IDisposable.Dispose()
        {
            mEventExceptionsCatcher.UnsetSelectionChangedEvent(
                mFontFamiliesComboBox, FontFamiliesComboBox_SelectionChanged);

            mEventExceptionsCatcher.UnsetClickEvent(
                mRestoreDefaultFontButton, RestoreDefaultFontButton_Click);

            mEventExceptionsCatcher.UnsetClickEvent(mOkButton, OkButton_Click);
            mEventExceptionsCatcher.UnsetClickEvent(
                mCancelButton, CancelButton_Click);
        }

        void FontFamiliesComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selection that is not a FontFamily arrives as null, which SetCurrentFontFamily
            // turns into selecting the first item.
            SetCurrentFontFamily(mFontFamiliesComboBox.SelectedItem as FontFamily);

            mRestoreDefaultFontButton.IsVisible = !IsDefaultFontSelected();
        }

        void RestoreDefaultFontButton_Click(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            // Reachable only while the button is visible, which IsDefaultFontSelected allows only
            // once mDefaultFontFamily is found. The name is parsed into a new FontFamily and
            // applied, and SetCurrentFontFamily then overwrites this field with that family's
            // name.
            mSelectedFontFamily = mDefaultFontFamily.Name;
            SetCurrentFontFamilyName(SelectedFontFamily);
        }

        void OkButton_Click(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            Close(DialogResult.Positive);
        }

        void CancelButton_Click(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            Close(DialogResult.Neutral);
        }

        void SetCurrentFontFamilyName(string name)
        {
            FontFamily fontFamily = Parse(name);
            SetCurrentFontFamily(fontFamily);
        }

        void SetCurrentFontFamily(FontFamily fontFamily)
        {
            // With no family, the first item is selected and nothing else changes here. If the
            // index actually moves, the resulting selection change comes back through
            // FontFamiliesComboBox_SelectionChanged with that item.
            if (fontFamily == null)
            {
                mFontFamiliesComboBox.SelectedIndex = 0;
                return;
            }

            mFontFamiliesComboBox.SelectedItem = fontFamily;

            mSampleTextBox.FontFamily = fontFamily;
            mSelectedFontFamily = fontFamily.Name;
        }

        /// <summary>
        /// Maps a requested family to the matching instance in the installed list, so the combo box
        /// can select an item it holds. Each installed Name is compared, ignoring case, with each
        /// of the request's FamilyNames. The list order decides: for a request naming "X, Y" with
        /// both installed, whichever comes first in the list is returned. The result is null when
        /// none match.
        /// </summary>
        FontFamily GetExistingFont(FontFamily fontFamily, IEnumerable existingFontFamilies)
        {
            foreach (FontFamily curFontFamily in existingFontFamilies)
            {
                foreach (string familyName in fontFamily.FamilyNames)
                {
                    if (curFontFamily.Name.Equals(
                        familyName,
                        StringComparison.InvariantCultureIgnoreCase))
                        return curFontFamily;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null instead of throwing when the FontFamily constructor rejects the name.
        /// </summary>
        FontFamily Parse(string name)
        {
            try
            {
                return new FontFamily(name);
            }
            catch 
            {
                return null;
            }
        }

        void BuildComponents(
            FontFamily currentFontFamily,
            FontFamily defaultFontFamily,
            bool showOnlyMonospacedFonts)
        {
            SetTitle(PlasticGui.PlasticLocalization.GetString(
                PlasticGui.PlasticLocalization.Name.SelectFontToUse));

            SetExplanation(
                PlasticGui.PlasticLocalization.GetString(
                    PlasticGui.PlasticLocalization.Name.ChooseFontExplanation));

            mFontFamiliesComboBox = ControlBuilder.ComboBoxes.CreateComboBox(false);
            // Draws each entry in its own font; a null item produces no control, and with
            // recycling off every item builds its own text block.
            mFontFamiliesComboBox.ItemTemplate = new FuncDataTemplate<FontFamily>(
                (FontFamily fontFamily, INameScope _) =>
                {
                    if (fontFamily == null)
                        return null;

                    TextBlock textBlock = ControlBuilder.TextBlocks.CreateTextBlock();
                    textBlock.Text = fontFamily.Name;
                    textBlock.FontFamily = fontFamily;
                    return textBlock;
                },
                supportsRecycling: false
            );

            mEventExceptionsCatcher.SetSelectionChangedEvent(
                mFontFamiliesComboBox, FontFamiliesComboBox_SelectionChanged);

            mRestoreDefaultFontButton = ControlBuilder.Buttons.CreateButton(
                PlasticGui.PlasticLocalization.GetString(
                    PlasticGui.PlasticLocalization.Name.RestoreDefaultFont));

            // Stays hidden until fonts load and the default is known not to be selected.
            mRestoreDefaultFontButton.IsVisible = false;

            mEventExceptionsCatcher.SetClickEvent(
                mRestoreDefaultFontButton, RestoreDefaultFontButton_Click);

            mSampleTextBox = ControlBuilder.TextBoxes.CreateTextBoxMultiline(string.Empty);
            // Placeholder shown while fonts load; replaced by SAMPLE_TEXT once they have.
            mSampleTextBox.Text = PlasticGui.PlasticLocalization.GetString(
                PlasticGui.PlasticLocalization.Name.DialogPreview);

            mOkButton = ControlBuilder.Buttons.CreatePrimaryButton(
                PlasticGui.PlasticLocalization.GetString(
                    PlasticGui.PlasticLocalization.Name.ButtonOk));
            mOkButton.IsDefault = true;

            mEventExceptionsCatcher.SetClickEvent(mOkButton, OkButton_Click);

            mCancelButton = ControlBuilder.Buttons.CreateButton(
                PlasticGui.PlasticLocalization.GetString(
                    PlasticGui.PlasticLocalization.Name.ButtonCancel));
            mCancelButton.IsCancel = true;

            mEventExceptionsCatcher.SetClickEvent(mCancelButton, CancelButton_Click);

            AddComponents(mFontFamiliesComboBox, mSampleTextBox);
            AddLeftPanelInButtonsArea(mRestoreDefaultFontButton);
            AddButtons(mOkButton, mCancelButton, null);

            // Runs last, because its completion callback touches every control created above.
            LoadAvailableFonts(currentFontFamily, defaultFontFamily, showOnlyMonospacedFonts);
        }

        void LoadAvailableFonts(
            FontFamily fontToSelect,
            FontFamily defaultFontFamily,
            bool showOnlyMonospacedFonts)
        {
            // Kept disabled until the installed fonts are in the list, so nothing can be chosen or
            // confirmed before then.
            mOkButton.IsEnabled = false;
            mFontFamiliesComboBox.IsEnabled = false;
            mSampleTextBox.IsEnabled = false;

            Codice.Client.Common.Threading.IThreadWaiter waiter =
                Codice.Client.Common.Threading.ThreadWaiter.GetWaiter();

            IEnumerable<FontFamily> availableFonts = null;

            waiter.Execute(
                () =>
                {
                    // availableFonts is shared with the completion callback below, which reads it
                    // after this step.
                    availableFonts = GetInstalledFontFamilies.OrderedByName(showOnlyMonospacedFonts);
                },
                () =>
                {
                    // On failure the error is only logged, and the list, sample and OK stay
                    // disabled.
                    if (waiter.Exception != null)
                    {
                        Codice.Client.Common.Threading.ExceptionsHandler.LogException(
                            "LoadAvailableFonts", waiter.Exception);
                        return;
                    }

                    // A dialog that closed during loading is left untouched.
                    if (mIsClosed)
                        return;

                    // ItemsSource is set first, because GetExistingFont below searches it.
                    mFontFamiliesComboBox.ItemsSource = availableFonts;

                    // When the current font is not installed, GetExistingFont gives null and the
                    // first font is selected instead.
                    SetCurrentFontFamily(GetExistingFont(fontToSelect, mFontFamiliesComboBox.ItemsSource));

                    mSampleTextBox.Text = SAMPLE_TEXT;
                    mSampleTextBox.IsEnabled = true;

                    mFontFamiliesComboBox.IsEnabled = true;

                    mOkButton.IsEnabled = true;

                    // The default is resolved after the selection, so the selection handler
                    // triggered above ran with no default and left the button hidden. The next
                    // line recomputes the button's visibility now that the default is known.
                    mDefaultFontFamily = GetExistingFont(defaultFontFamily, mFontFamiliesComboBox.ItemsSource);
                    mRestoreDefaultFontButton.IsVisible = !IsDefaultFontSelected();
                });
        }

        /// <summary>
        /// Compares the selected item with the default instance that GetExistingFont found in the
        /// same list.
        /// </summary>
        bool IsDefaultFontSelected()
        {
            // With no matching default font there is nothing to restore, so the restore button
            // stays hidden.
            return mDefaultFontFamily == null ||
                ((object)mDefaultFontFamily).Equals(mFontFamiliesComboBox.SelectedItem);
        }

        /// <summary>
        /// Volatile because it is written in OnClosed and read by the loading callback.
        /// </summary>
        volatile bool mIsClosed;
        Avalonia.Controls.ComboBox mFontFamiliesComboBox;
        Avalonia.Controls.Button mRestoreDefaultFontButton;

        Avalonia.Controls.TextBox mSampleTextBox;

        Avalonia.Controls.Button mOkButton;
        Avalonia.Controls.Button mCancelButton;

        string mSelectedFontFamily;
        /// <summary>
        /// Installed instance that matches the requested default; null until fonts load, and it
        /// stays null if nothing matches.
        /// </summary>
        FontFamily mDefaultFontFamily;

        /// <summary>
        /// Preview covering lowercase and uppercase letters, digits, punctuation and
        /// multi-character operator sequences.
        /// </summary>
        static string SAMPLE_TEXT =
            "The quick brown fox jumps over the lazy dog." + Environment.NewLine + Environment.NewLine +
            "abcdefghijklmnopqrstuvwxyz" + Environment.NewLine +
            "ABCDEFGHIJKLMNOPQRSTUVWXYZ" + Environment.NewLine +
            "0123456789 (){}[]\r\n+-*/= .,;:!? #&$%@|^" + Environment.NewLine + Environment.NewLine +
            "<!-- -- != := === >= >- >=> |-> -> <$>" + Environment.NewLine +
            "</> #[ |||> |= ~@";

        const int DIALOG_WIDTH = 510;
        const int DIALOG_HEIGHT = 360;

        /// <summary>
        /// Keeps the handler registrations made in BuildComponents so Dispose can remove the same
        /// ones.
        /// </summary>
        readonly EventExceptionsCatcher mEventExceptionsCatcher = new EventExceptionsCatcher();
    }
}
