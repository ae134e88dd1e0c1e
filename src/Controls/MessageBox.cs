/*
 * Builds and shows modal message dialogs in Avalonia. Each constructor sizes the window through
 * InitializeWindow, and a Build method then creates up to three buttons, a content panel with an
 * optional icon, and extras such as a learn-more area or a don't-ask-again check box. Every button
 * carries its DialogResult in Tag, and ButtonClicked closes the window with that value, which the
 * static Show methods hand back to the caller. Those entry points either block until the dialog
 * closes or await it; with no owner window the box is shown modelessly and Positive comes back at
 * once. Keyboard handling adds arrow-key focus moves, the platform copy gesture and Escape, and
 * closing the window removes the click handlers added during construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Input.Platform;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Threading;

using PlasticGui;

using AppUiFramework.Exceptions;
using AppUiFramework.Threading;

namespace AppUiFramework.Controls
{
    public class MessageBox : PlasticDialog
    {
        /// <summary>
        /// Selectable variant: unlike the other constructors it takes its own width, height and
        /// resizing flag, and shows a description above a separate selectable text.
        /// </summary>
        internal MessageBox(
            string title,
            string description,
            string selectableText,
            MessageBoxButtons buttons,
            MessageBoxIcon icon,
            DialogResult defaultButton,
            double width,
            double height,
            bool allowResizing,
            FontFamily selectableContentFontFamily = null)
        {
            InitializeWindow(title, width, height, allowResizing);
            BuildComponentsForSelectableMessageBox(
                description,
                selectableText,
                icon,
                buttons,
                defaultButton,
                selectableContentFontFamily);
        }

        /// <summary>
        /// Standard variant: the button set and its localized captions come from the
        /// MessageBoxButtons value, the width is DIALOG_WIDTH, and a NaN height lets the window
        /// size itself to its content.
        /// </summary>
        internal MessageBox(
            string title,
            string text,
            MessageBoxButtons buttons,
            MessageBoxIcon icon,
            DialogResult defaultButton = DialogResult.Positive)
        {
            InitializeWindow(title, DIALOG_WIDTH, double.NaN);
            BuildComponentsForStandardMessageBox(text, icon, buttons, defaultButton);
        }

        /// <summary>
        /// Custom captions: the positive button is always created, while the neutral and negative
        /// buttons appear only when their text is non-empty.
        /// </summary>
        internal MessageBox(
            string title,
            string text,
            MessageBoxIcon icon,
            DialogResult defaultButton,
            string positiveButtonText,
            string neutralButtonText,
            string negativeButtonText)
        {
            InitializeWindow(title, DIALOG_WIDTH, double.NaN);
            BuildComponentsForCustomMessageBox(
                text,
                icon,
                defaultButton,
                positiveButtonText,
                neutralButtonText,
                negativeButtonText);
        }

        /// <summary>
        /// Same as the custom variant, with learnMoreContent passed to AddLearnMore once the
        /// buttons have been added.
        /// </summary>
        internal MessageBox(
            string title,
            string text,
            MessageBoxIcon icon,
            DialogResult defaultButton,
            string positiveButtonText,
            string neutralButtonText,
            string negativeButtonText,
            Control learnMoreContent)
        {
            InitializeWindow(title, DIALOG_WIDTH, double.NaN);
            BuildComponentsForCustomMessageBoxWithLearnMore(
                text,
                icon,
                defaultButton,
                positiveButtonText,
                neutralButtonText,
                negativeButtonText,
                learnMoreContent);
        }

        /// <summary>
        /// The check box text and content go to AddDontAskMeAgain; its check box is read back
        /// through DontAskMeAgain once the dialog has been shown.
        /// </summary>
        internal MessageBox(
            string title,
            string text,
            MessageBoxIcon icon,
            DialogResult defaultButton,
            string positiveButtonText,
            string neutralButtonText,
            string negativeButtonText,
            string defaultCheckBoxText,
            Control dontShowAgainCheckBoxContent)
        {
            InitializeWindow(title, DIALOG_WIDTH, double.NaN);
            BuildComponentsForCustomMessageBoxWithDontShowAgainCheckBox(
                text,
                icon,
                defaultButton,
                positiveButtonText,
                neutralButtonText,
                negativeButtonText,
                defaultCheckBoxText,
                dontShowAgainCheckBoxContent);
        }

        /// <summary>
        /// Returns the main text block's text; in the selectable variant this is the description,
        /// not the selectable text.
        /// </summary>
        public string Text
        {
            get
            {
                return mTextBlock.Text;
            }
        }

        /// <summary>
        /// NeutralActionButton returns null when the chosen variant created no neutral button.
        /// </summary>
        public Button PositiveActionButton
        {
            get
            {
                return mPositiveActionButton;
            }
        }

        public Button NeutralActionButton
        {
            get
            {
                return mNeutralActionButton;
            }
        }

        /// <summary>
        /// Goes through ExecuteOnDispatcher, so it may be called from a worker thread; that thread
        /// blocks until the function returns a result.
        /// </summary>
        public static DialogResult ShowStandardMessage(
            Window owner,
            string title,
            string text,
            MessageBoxButtons buttons = MessageBoxButtons.OK,
            MessageBoxIcon icon = MessageBoxIcon.None,
            DialogResult defaultButton = DialogResult.Positive)
        {
            return ExecuteOnDispatcher(
                () =>
                {
                    MessageBox messageBox = new MessageBox(title, text, buttons, icon, defaultButton);
                    return ShowMessageBox(messageBox, owner);
                });
        }

        /// <summary>
        /// Width defaults to DIALOG_WIDTH and height to NaN, so the window grows with its content
        /// up to the MaxHeight set in InitializeWindow; the optional font family applies only to
        /// the selectable text.
        /// </summary>
        public static DialogResult ShowSelectableMessage(
            Window owner,
            string title,
            string description,
            string selectableText,
            MessageBoxButtons buttons = MessageBoxButtons.OK,
            MessageBoxIcon icon = MessageBoxIcon.None,
            DialogResult defaultButton = DialogResult.Positive,
            double width = DIALOG_WIDTH,
            double height = double.NaN,
            bool allowResizing = false,
            FontFamily selectableContentFontFamily = null)
        {
            return ExecuteOnDispatcher(
                () =>
                {
                    MessageBox messageBox = new MessageBox(
                        title,
                        description,
                        selectableText,
                        buttons,
                        icon,
                        defaultButton,
                        width,
                        height,
                        allowResizing,
                        selectableContentFontFamily);
                    return ShowMessageBox(messageBox, owner);
                });
        }

        /// <summary>
        /// A null or empty neutral or negative text leaves that button out of the dialog.
        /// </summary>
        public static DialogResult ShowCustomMessage(
            Window owner,
            string title,
            string text,
            string positiveButtonText,
            string neutralButtonText = null,
            string negativeButtonText = null,
            MessageBoxIcon icon = MessageBoxIcon.None,
            DialogResult defaultButton = DialogResult.Positive)
        {
            return ExecuteOnDispatcher(
                () =>
                {
                    MessageBox messageBox = new MessageBox(
                        title,
                        text,
                        icon,
                        defaultButton,
                        positiveButtonText,
                        neutralButtonText,
                        negativeButtonText);
                    return ShowMessageBox(messageBox, owner);
                });
        }

        /// <summary>
        /// Unlike the three methods above, this does not use ExecuteOnDispatcher, so the window is
        /// built on whichever thread calls it.
        /// </summary>
        public static DialogResult ShowCustomMessageWithLearnMore(
            Window owner,
            string title,
            string text,
            string positiveButtonText,
            string neutralButtonText = null,
            string negativeButtonText = null,
            MessageBoxIcon icon = MessageBoxIcon.None,
            DialogResult defaultButton = DialogResult.Positive,
            Control learnMoreContent = null)
        {
            MessageBox messageBox = new MessageBox(
                title,
                text,
                icon,
                defaultButton,
                positiveButtonText,
                neutralButtonText,
                negativeButtonText,
                learnMoreContent);
            return ShowMessageBox(messageBox, owner);
        }

        /// <summary>
        /// The check box state is read after ShowMessageBox returns. With a null owner that return
        /// is immediate, so checkBoxValue reflects the state when the window opened. A null
        /// IsChecked counts as false.
        /// </summary>
        public static DialogResult ShowCustomMessageWithDontShowAgainCheckBox(
            Window owner,
            string title,
            string text,
            string positiveButtonText,
            out bool checkBoxValue,
            string neutralButtonText = null,
            string negativeButtonText = null,
            MessageBoxIcon icon = MessageBoxIcon.None,
            DialogResult defaultButton = DialogResult.Positive,
            Control dontShowAgainCheckBoxContent = null)
        {
            MessageBox messageBox = new MessageBox(
                title,
                text,
                icon,
                defaultButton,
                positiveButtonText,
                neutralButtonText,
                negativeButtonText,
                PlasticLocalization.GetString(PlasticLocalization.Name.DialogDontAskAgain),
                dontShowAgainCheckBoxContent);
            DialogResult result = ShowMessageBox(messageBox, owner);
            checkBoxValue = messageBox.DontAskMeAgain.IsChecked ?? false;

            return result;
        }

        /// <summary>
        /// Uses the Question icon with Positive as the default button, and awaits the dialog
        /// instead of blocking the calling thread.
        /// </summary>
        public static async Task<DialogResult> ShowQuestionAsync(
            Window owner,
            string title,
            string text,
            string positiveButtonText,
            string neutralButtonText,
            string negativeButtonText
            )
        {
            MessageBox messageBox = new MessageBox(
                title,
                text,
                MessageBoxIcon.Question,
                DialogResult.Positive,
                positiveButtonText,
                neutralButtonText,
                negativeButtonText);
            return await ShowMessageBoxAsync(messageBox, owner);
        }

        /// <summary>
        /// Async counterpart that returns the result and the check box state together as a tuple,
        /// reading the check box after the awaited dialog completes.
        /// </summary>
        public static async Task<(DialogResult, bool)> ShowCustomMessageWithDontShowAgainCheckBoxAsync(
            Window owner,
            string title,
            string text,
            string positiveButtonText,
            string neutralButtonText = null,
            string negativeButtonText = null,
            MessageBoxIcon icon = MessageBoxIcon.None,
            DialogResult defaultButton = DialogResult.Positive,
            Control dontShowAgainCheckBoxContent = null)
        {
            MessageBox messageBox = new MessageBox(
                title,
                text,
                icon,
                defaultButton,
                positiveButtonText,
                neutralButtonText,
                negativeButtonText,
                PlasticLocalization.GetString(PlasticLocalization.Name.DialogDontAskAgain),
                dontShowAgainCheckBoxContent);
            DialogResult result = await ShowMessageBoxAsync(messageBox, owner);
            bool checkBoxValue = messageBox.DontAskMeAgain.IsChecked ?? false;

            return (result, checkBoxValue);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Runs after the base close handling, so the click handlers stay attached until the
            // window has actually closed.
            Dispose();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Right and Left move focus through the focusable controls, such as the buttons, and
            // mark the key as handled so it goes no further.
            if (e.Key == Key.Right)
            {
                SelectNextControl(NavigationDirection.Next);
                e.Handled = true;
            }
            else if(e.Key == Key.Left)
            {
                SelectNextControl(NavigationDirection.Previous);
                e.Handled = true;
            }
            else
            {
                // The hotkey configuration is platform specific, so the copy gesture follows the
                // operating system, for example Ctrl+C on Windows.
                PlatformHotkeyConfiguration plaformHotKeys = PlatformSettings.HotkeyConfiguration;

                if (IsOn(plaformHotKeys.Copy))
                {
                    CopyToClipboard();
                    e.Handled = true;
                }

                // Escape closes with DialogResult.None, which no button returns, so callers can
                // tell a dismissal from a button choice.
                if (e.Key == Key.Escape)
                {
                    Close(DialogResult.None);
                    e.Handled = true;
                }
            }

            // True when any of the platform's gestures for an action matches the current key
            // event.
            bool IsOn(List<KeyGesture> gestures)
            {
                return gestures.Any(g => g.Matches(e));
            }
        }

        /// <summary>
        /// Adds the button click handlers during construction and removes them again in Dispose.
        /// </summary>
        private readonly EventExceptionsCatcher mEventExceptionsCatcher = new EventExceptionsCatcher();
        /// <summary>
        /// Main message text; it backs the Text property and is the body of the clipboard copy.
        /// </summary>
        private TextBlock mTextBlock;
        /// <summary>
        /// Set only by the selectable variant.
        /// </summary>
        private TextBox mSelectableTextBox;
        /// <summary>
        /// Button fields stay null when a variant does not create them; code using the neutral and
        /// negative fields checks for null first.
        /// </summary>
        private Button mPositiveActionButton;
        private Button mNeutralActionButton;
        private Button mNegativeActionButton;

        /// <summary>
        /// Default width used by every constructor except the selectable one, where it is only the
        /// default value of the width parameter.
        /// </summary>
        private const int DIALOG_WIDTH = 535;
        /// <summary>
        /// CreateImage sets both the width and the height of the icon to this value.
        /// </summary>
        private const int IMAGE_SIZE = 48;
        /// <summary>
        /// Frames the plain-text copy built by CopyToClipboard.
        /// </summary>
        private const string SEPARATOR = "---------------------------";

        /// <summary>
        /// Mirrors the SetClickEvent calls: the positive handler is always removed, and the neutral
        /// and negative ones only when those buttons exist. The class is not IDisposable; OnClosed
        /// calls this method.
        /// </summary>
        private void Dispose()
        {
            mEventExceptionsCatcher.UnsetClickEvent(
                mPositiveActionButton,
                new EventHandler<RoutedEventArgs>(ButtonClicked));

            if (mNeutralActionButton != null)
            {
                mEventExceptionsCatcher.UnsetClickEvent(
                    mNeutralActionButton,
                    new EventHandler<RoutedEventArgs>(ButtonClicked));
            }

            if (mNegativeActionButton != null)
            {
                mEventExceptionsCatcher.UnsetClickEvent(
                    mNegativeActionButton,
                    new EventHandler<RoutedEventArgs>(ButtonClicked));
            }
        }

        private void ButtonClicked(object sender, RoutedEventArgs e)
        {
            // Tag holds the DialogResult set in CreateButton; it becomes the window's close result
            // and so the value that ShowMessageBox or ShowMessageBoxAsync returns.
            Close(((Button)sender).Tag);
        }

        /// <summary>
        /// Buttons are listed in the order positive, negative, neutral, separated by tabs. For
        /// YesNoCancel the text is a separator, the title, a separator, the message, a blank line,
        /// then [Yes], [No] and [Cancel] on one line, and a final separator with no trailing
        /// newline.
        /// </summary>
        private void CopyToClipboard()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(SEPARATOR);
            sb.AppendLine(Title);
            sb.AppendLine(SEPARATOR);
            sb.AppendLine(mTextBlock.Text);
            sb.AppendLine();
            sb.Append(
                GetButtonTextForClipboard(mPositiveActionButton));

            if (mNegativeActionButton != null)
                sb.Append("\t" + GetButtonTextForClipboard(mNegativeActionButton));

            if (mNeutralActionButton != null)
                sb.Append("\t" + GetButtonTextForClipboard(mNeutralActionButton));

            sb.AppendLine();
            sb.Append(SEPARATOR);

            // The clipboard write is started but not awaited, and nothing is copied when the
            // window has no top level or clipboard.
            TopLevel.GetTopLevel(this)
                ?.Clipboard
                ?.SetTextAsync(sb.ToString());
        }

        private void SelectNextControl(NavigationDirection direction)
        {
            // Finds the next or previous element in keyboard navigation order, starting from the
            // focused one; when there is none, focus stays where it is.
            var next = KeyboardNavigationHandler.GetNext(this.GetFocusedElement(), direction);
            if (next == null)
                return;
            next.Focus(NavigationMethod.Directional);
        }

        private void InitializeWindow(string title, double width, double height = double.NaN, bool allowResizing = false)
        {
            // Makes the window focusable so it receives the key events handled in OnKeyDown.
            Focusable = true;
            this.Title = title;
            Size screenWithSmallerHeight = GetScreenSizeWithSmallerHeight(Screens.All);
            // Caps the height at the shortest screen's height minus 100; for example, screens 1080
            // and 1440 high give a MaxHeight of 980, so the dialog fits on any monitor.
            this.MaxHeight = screenWithSmallerHeight.Height - 100; // substract toolbar size and windows task bar

            Width = width;
            // A NaN height, the default for every constructor except the selectable one, lets
            // Avalonia size the window to its content within MaxHeight.
            Height = height;
            this.CanResize = allowResizing;
        }

        private void BuildComponentsForSelectableMessageBox(
            string description,
            string selectableText,
            MessageBoxIcon icon,
            MessageBoxButtons buttons,
            DialogResult defaultButton,
            FontFamily selectableContentFontFamily = null)
        {
            // Every Build method follows the same order: create the buttons, which fills the
            // button fields, then add the content, then add the buttons, then any extra.
            // AddButtons reads those fields, so the buttons must be created first.
            CreateButtonsForStandardMessageBox(buttons, defaultButton);

            AddComponents(
                CreateSelectableContentPanel(
                    description,
                    selectableText,
                    icon,
                    selectableContentFontFamily));

            AddButtons(
                mPositiveActionButton,
                mNeutralActionButton,
                mNegativeActionButton);
        }

        private void BuildComponentsForStandardMessageBox(
            string text,
            MessageBoxIcon icon,
            MessageBoxButtons buttons,
            DialogResult defaultButton)
        {
            CreateButtonsForStandardMessageBox(buttons, defaultButton);

            AddComponents(CreateContentPanel(text, icon));

            AddButtons(
                mPositiveActionButton,
                mNeutralActionButton,
                mNegativeActionButton);
        }

        private void BuildComponentsForCustomMessageBox(
            string text,
            MessageBoxIcon icon,
            DialogResult defaultButton,
            string positiveButtonText,
            string neutralButtonText,
            string negativeButtonText)
        {
            CreateButtonsForCustomMessageBox(
                defaultButton,
                positiveButtonText,
                neutralButtonText,
                negativeButtonText);

            AddComponents(CreateContentPanel(text, icon));

            AddButtons(
                mPositiveActionButton,
                mNeutralActionButton,
                mNegativeActionButton);
        }

        private void BuildComponentsForCustomMessageBoxWithLearnMore(
            string text,
            MessageBoxIcon icon,
            DialogResult defaultButton,
            string positiveButtonText,
            string neutralButtonText,
            string negativeButtonText,
            Control learnMoreContent)
        {
            CreateButtonsForCustomMessageBox(
                defaultButton,
                positiveButtonText,
                neutralButtonText,
                negativeButtonText);

            AddComponents(CreateContentPanel(text, icon));

            AddButtons(
                mPositiveActionButton,
                mNeutralActionButton,
                mNegativeActionButton);

            // The learn-more content is added after the buttons.
            AddLearnMore(learnMoreContent);
        }

        private void BuildComponentsForCustomMessageBoxWithDontShowAgainCheckBox(
            string text,
            MessageBoxIcon icon,
            DialogResult defaultButton,
            string positiveButtonText,
            string neutralButtonText,
            string negativeButtonText,
            string defaulCheckBoxText,
            Control dontShowAgainCheckBoxContent)
        {
            CreateButtonsForCustomMessageBox(
                defaultButton,
                positiveButtonText,
                neutralButtonText,
                negativeButtonText);

            AddComponents(CreateContentPanel(text, icon));

            AddButtons(
                mPositiveActionButton,
                mNeutralActionButton,
                mNegativeActionButton);

            // The check box is added last, after the buttons.
            AddDontAskMeAgain(defaulCheckBoxText, dontShowAgainCheckBoxContent);
        }

        private void CreateButtonsForStandardMessageBox(
            MessageBoxButtons buttons,
            DialogResult defaultButton)
        {
            // Maps the button set to results. OK gives Positive; OKCancel gives Positive and
            // Neutral for Cancel; YesNoCancel gives Positive, Negative for No and Neutral for
            // Cancel; YesNo gives Positive and Neutral for No, so No returns Neutral here, not
            // Negative.
            switch (buttons)
            {
                case MessageBoxButtons.OK:
                    mPositiveActionButton = CreateButton(
                        DialogResult.Positive,
                        defaultButton,
                        PlasticLocalization.GetString(PlasticLocalization.Name.ButtonOk));
                    break;
                case MessageBoxButtons.OKCancel:
                    mPositiveActionButton = CreateButton(
                        DialogResult.Positive,
                        defaultButton,
                        PlasticLocalization.GetString(PlasticLocalization.Name.ButtonOk));

                    mNeutralActionButton = CreateButton(
                        DialogResult.Neutral,
                        defaultButton,
                        PlasticLocalization.GetString(PlasticLocalization.Name.ButtonCancel));
                    break;
                case MessageBoxButtons.YesNoCancel:
                    mPositiveActionButton = CreateButton(
                        DialogResult.Positive,
                        defaultButton,
                        PlasticLocalization.GetString(PlasticLocalization.Name.ButtonYes));

                    mNegativeActionButton = CreateButton(
                        DialogResult.Negative,
                        defaultButton,
                        PlasticLocalization.GetString(PlasticLocalization.Name.ButtonNo));

                    mNeutralActionButton = CreateButton(
                        DialogResult.Neutral,
                        defaultButton,
                        PlasticLocalization.GetString(PlasticLocalization.Name.ButtonCancel));
                    break;
                case MessageBoxButtons.YesNo:
                    mPositiveActionButton = CreateButton(
                        DialogResult.Positive,
                        defaultButton,
                        PlasticLocalization.GetString(PlasticLocalization.Name.ButtonYes));

                    mNeutralActionButton = CreateButton(
                        DialogResult.Neutral,
                        defaultButton,
                        PlasticLocalization.GetString(PlasticLocalization.Name.ButtonNo));
                    break;
            }

            // Handlers are attached only to the buttons that were created above.
            mEventExceptionsCatcher.SetClickEvent(
                mPositiveActionButton,
                new EventHandler<RoutedEventArgs>(ButtonClicked));

            if (mNeutralActionButton != null)
            {
                mEventExceptionsCatcher.SetClickEvent(
                    mNeutralActionButton,
                    new EventHandler<RoutedEventArgs>(ButtonClicked));
            }

            if (mNegativeActionButton != null)
            {
                mEventExceptionsCatcher.SetClickEvent(
                    mNegativeActionButton,
                    new EventHandler<RoutedEventArgs>(ButtonClicked));
            }
        }

        private void CreateButtonsForCustomMessageBox(
            DialogResult defaultButton,
            string positiveButtonText,
            string neutralButtonText,
            string negativeButtonText)
        {
            mPositiveActionButton = CreateButton(
                DialogResult.Positive,
                defaultButton,
                positiveButtonText);

            mEventExceptionsCatcher.SetClickEvent(
                mPositiveActionButton,
                new EventHandler<RoutedEventArgs>(ButtonClicked));

            // Null or empty captions skip the button entirely, so its field stays null and
            // AddButtons gets null for that slot.
            if (!string.IsNullOrEmpty(neutralButtonText))
            {
                mNeutralActionButton = CreateButton(
                    DialogResult.Neutral,
                    defaultButton,
                    neutralButtonText);

                mEventExceptionsCatcher.SetClickEvent(
                    mNeutralActionButton,
                    new EventHandler<RoutedEventArgs>(ButtonClicked));
            }

            if (!string.IsNullOrEmpty(negativeButtonText))
            {
                mNegativeActionButton = CreateButton(
                    DialogResult.Negative,
                    defaultButton,
                    negativeButtonText);

                mEventExceptionsCatcher.SetClickEvent(
                    mNegativeActionButton,
                    new EventHandler<RoutedEventArgs>(ButtonClicked));
            }
        }

        private Panel CreateContentPanel(
            string text,
            MessageBoxIcon icon)
        {
            // Shared with the selectable panel: whichever panel is built last owns mTextBlock.
            mTextBlock = ControlBuilder.TextBlocks.CreateTextBlock(text);
            mTextBlock.TextWrapping = TextWrapping.Wrap;
            mTextBlock.HorizontalAlignment = HorizontalAlignment.Left;
            mTextBlock.VerticalAlignment = VerticalAlignment.Center;
            DockPanel result = new DockPanel();

            Image image = CreateImage(icon);

            // The image exists only for icons that map to an image; it is docked left, and the
            // text block, added last, fills the rest of the DockPanel.
            if (image != null)
            {
                DockPanel.SetDock(image, Dock.Left);
                result.Children.Add(image);
            }

            result.Children.Add(mTextBlock);
            return result;
        }

        private Panel CreateSelectableContentPanel(
            string description,
            string selectableText,
            MessageBoxIcon icon,
            FontFamily selectableContentFontFamily = null)
        {
            mTextBlock = ControlBuilder.TextBlocks.CreateTextBlock(description);
            mTextBlock.TextWrapping = TextWrapping.Wrap;
            mTextBlock.HorizontalAlignment = HorizontalAlignment.Left;
            mTextBlock.VerticalAlignment = VerticalAlignment.Center;

            // The selectable text goes in a TextBox rather than a TextBlock so the user can select
            // and copy it.
            mSelectableTextBox = ControlBuilder.TextBoxes.CreateSelectableLabel(selectableText);
            mSelectableTextBox.TextWrapping = TextWrapping.Wrap;
            mSelectableTextBox.HorizontalAlignment = HorizontalAlignment.Left;

            if (selectableContentFontFamily != null)
            {
                mSelectableTextBox.FontFamily = selectableContentFontFamily;
            }

            // The ScrollViewer shows a horizontal scroll bar only when the selectable text is
            // wider than the space available.
            ScrollViewer scrollViewer = new ScrollViewer();
            scrollViewer.Content = mSelectableTextBox;
            scrollViewer.HorizontalScrollBarVisibility = Avalonia.Controls.Primitives.ScrollBarVisibility.Auto;
            scrollViewer.HorizontalAlignment = HorizontalAlignment.Left;

            Image image = CreateImage(icon);

            // panelTop holds the icon and description; the outer panel puts panelTop together with
            // the scrolling selectable text. The image is null for icons with no image and is
            // passed as null.
            DockPanel panelTop = new DockPanel();
            panelTop.AddChildren(null, image, mTextBlock, null, null, DockPanelChildrenOrder.TopBottomLeftRight);

            DockPanel panel = new DockPanel();
            panel.AddChildren(panelTop, null, scrollViewer, null, null, DockPanelChildrenOrder.TopBottomLeftRight);

            return panel;
        }

        private static Image CreateImage(MessageBoxIcon icon)
        {
            // Returns null for icons without a mapped image, so callers must allow for a missing
            // image.
            PlasticImages.Name imageName = GetImageName(icon);

            if (imageName == PlasticImages.Name.None)
                return null;

            Image result = ControlBuilder.Images.CreateImage(
                PlasticImages.GetImage(imageName));

            result.Width = IMAGE_SIZE;
            result.Height = IMAGE_SIZE;

            // The 20-pixel right margin keeps the icon apart from the text docked beside it.
            result.Margin = new Thickness(0, 0, 20, 0);
            return result;
        }

        private static Button CreateButton(
            DialogResult dialogResult,
            DialogResult defaultButton,
            string buttonText)
        {
            // Only the button whose result equals defaultButton is styled as primary and marked
            // IsDefault, so Enter activates it. If defaultButton matches no created button, none
            // is the default.
            bool isDefaultButton = dialogResult == defaultButton;

            Button result = isDefaultButton ?
                ControlBuilder.Buttons.CreatePrimaryButton(buttonText) :
                ControlBuilder.Buttons.CreateButton(buttonText);

            result.IsDefault = isDefaultButton;
            result.Tag = dialogResult;
            return result;
        }

        private static T ExecuteOnDispatcher<T>(Func<T> function)
        {
            // On the UI thread the function runs directly. From any other thread it is posted
            // through PlasticDispatcher, and the caller blocks on Result until it finishes.
            if (Dispatcher.UIThread.CheckAccess())
                return function();

            return PlasticDispatcher.InvokeAsync(function).Result;
        }

        private static PlasticImages.Name GetImageName(MessageBoxIcon icon)
        {
            // MessageBoxIcon.None and any unmapped value give PlasticImages.Name.None, which makes
            // CreateImage return null.
            switch (icon)
            {
                case MessageBoxIcon.Error:
                    return PlasticImages.Name.IconError;
                case MessageBoxIcon.Question:
                    return PlasticImages.Name.IconQuestion;
                case MessageBoxIcon.Warning:
                    return PlasticImages.Name.IconWarning;
                case MessageBoxIcon.Information:
                    return PlasticImages.Name.IconInformation;
                default:
                    return PlasticImages.Name.None;
            }
        }

        private static string GetButtonTextForClipboard(Button button)
        {
            // Wraps the caption in brackets; for example, a button showing OK becomes [OK].
            return "[" + button.Content.ToString() + "]";
        }

        private static DialogResult ShowMessageBox(MessageBox messageBox, Window owner)
        {
            // With no owner the box is shown modelessly and Positive is returned at once, without
            // waiting for a click.
            if (owner == null)
            {
                messageBox.Show();
                return DialogResult.Positive;
            }

            // With an owner, ShowDialogSync blocks until the window closes and returns the result
            // it closed with.
            return messageBox.ShowDialogSync<DialogResult>(owner);
        }

        private static async Task<DialogResult> ShowMessageBoxAsync(MessageBox messageBox, Window owner)
        {
            // Same owner rule as ShowMessageBox, but an owned dialog is awaited instead of
            // blocking.
            if (owner == null)
            {
                messageBox.Show();
                return DialogResult.Positive;
            }

            return await messageBox.ShowDialog<DialogResult>(owner);
        }


        /// <summary>
        /// This method returns the with and the height of the screen with smaller height
        /// </summary>
        /// <param name="allScreens">Screens list</param>
        /// <returns>The width and the height of the screen with smaller height</returns>
        private static Size GetScreenSizeWithSmallerHeight(IReadOnlyList<Screen> allScreens)
        {
            // Starting at Double.MaxValue means the first screen always replaces it; with no
            // screens this size is returned, leaving MaxHeight effectively unbounded.
            Size result = new Size(Double.MaxValue, Double.MaxValue);
            foreach (var screen in allScreens)
            {
                // The strict comparison keeps the first of equally high screens, and the width
                // returned is that screen's width, not the narrowest one's.
                if (screen.Bounds.Height < result.Height)
                {
                    result = new Size(screen.Bounds.Width, screen.Bounds.Height);
                }
            }

            return result;
        }
    }
}
