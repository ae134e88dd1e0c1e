/*
 * Shows help entries in a panel that docks into a view and starts collapsed. The text appears
 * read-only in an AvaloniaEdit editor, and a markup element generator turns link and format spans
 * into styled elements. The panel keeps back/forward history and has an OK button that saves the
 * "disable all help" setting. Child controls are built on the first UpdateHelp, so InitForView,
 * Hide and Dispose check mbInitialised before they touch them. A clicked link runs the action
 * dictionary registered for the current view type, and ControlAnimation grows the panel's height
 * to show it and shrinks it to hide it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;

using AvaloniaEdit;
using AvaloniaEdit.Rendering;

using AppUiFramework.Theme;
using AppUiFramework.Exceptions;

using Codice.Client.Common.Threading;

using PlasticGui;
using PlasticGui.Help;
using PlasticGui.Help.ShowHelp;
using PlasticGui.Help.Actions;
using PlasticGui.Gluon.Help;

namespace AppUiFramework.Help
{
    /// <summary>
    /// The panel is a DockPanel, so the order in which BuildComponents adds its children decides
    /// the layout; each Build method fixes the product flavor for the panel's whole lifetime.
    /// </summary>
    public class HelpPanel : DockPanel, IHelpPanel
    {
        /// <summary>
        /// Holds the entry on display, or HelpEntry.None after ClearData or before the first
        /// UpdateHelp.
        /// </summary>
        public HelpEntry HelpEntry { get { return mEntry; } }

        /// <summary>
        /// With the flag false, related help comes from PlasticHelpRelatedViews and BuildComponents
        /// adds no extra outer separators or top margin.
        /// </summary>
        public static HelpPanel BuildForPlastic(
            ViewType viewType,
            Dictionary<HelpAction, Action> actions,
            string okButtonText)
        {
            return new HelpPanel(viewType, actions, okButtonText, bIsGluon: false);
        }

        /// <summary>
        /// With the flag true, related help comes from GluonHelpRelatedViews and BuildComponents
        /// adds bottom, left and right separators and a 5 px top margin.
        /// </summary>
        public static HelpPanel BuildForGluon(
            ViewType viewType,
            Dictionary<HelpAction, Action> actions,
            string okButtonText)
        {
            return new HelpPanel(viewType, actions, okButtonText, bIsGluon: true);
        }

        /// <summary>
        /// Only stores state here; no child control exists until UpdateHelp calls BuildComponents.
        /// </summary>
        HelpPanel(
            ViewType viewType,
            Dictionary<HelpAction, Action> actions,
            string okButtonText,
            bool bIsGluon)
        {
            mViewType = viewType;
            // The dictionary is new at this point, so Add cannot collide with an existing key.
            mActions.Add(mViewType, actions);
            mbIsGluon = bIsGluon;
            mOkButtonText = okButtonText;

            // start minimized
            Height = 0;
            ClipToBounds = true;
        }

        /// <summary>
        /// Assigning through the indexer replaces any actions already registered for the view,
        /// where Add would throw on a duplicate key.
        /// </summary>
        public void AddHelpActions(
            ViewType viewType, Dictionary<HelpAction, Action> actions)
        {
            mActions[viewType] = actions;
        }

        /// <summary>
        /// The panel collapses only when the removed view is the one it is showing; removing
        /// another view's actions leaves the help on screen.
        /// </summary>
        public void RemoveHelpActions(ViewType viewType)
        {
            mActions.Remove(viewType);

            if (mViewType != viewType)
                return;

            Hide();
        }

        /// <summary>
        /// Setting mbDisposed first makes any later Hide call return at once.
        /// </summary>
        public void Dispose()
        {
            mbDisposed = true;
            AutomaticallyCloseHelpPanel.Remove(this);

            // Handlers were subscribed only in BuildComponents, so there is nothing to unsubscribe
            // when the panel was never built.
            if (mbInitialised)
            {
                mEventExceptionsCatcher.UnsetClickEvent(
                    mNavigateBackButton, NavigateBackButton_Click);

                mEventExceptionsCatcher.UnsetClickEvent(
                    mNavigateForwardButton, NavigateForwardButton_Click);

                mEventExceptionsCatcher.UnsetClickEvent(
                    mOkButton, OkButton_Click);

                mEventExceptionsCatcher.UnsetPointerMovedEvent(
                    mTextEditor, TextEditor_PointerMoved);
            }
        }

        #region IHelpPanel

        /// <summary>
        /// Switching views starts a new history. The parameters are kept for the next UpdateHelp,
        /// which passes them to HelpDataFromHelpEntry.
        /// </summary>
        void IHelpPanel.InitForView(
            ViewType viewType,
            Dictionary<string, string> parameters)
        {
            mViewType = viewType;
            mParameters = parameters;

            mNavigation.Clear();

            // Before the first build the buttons are null; UpdateHelp sets them up once it has
            // built them.
            if (!mbInitialised)
                return;

            SetupNavigationButtons(
                mNavigateBackButton,
                mNavigateForwardButton,
                mNavigation);
        }

        /// <summary>
        /// Entries requested from outside always go into the history, unlike those reached with the
        /// back and forward buttons.
        /// </summary>
        void IHelpPanel.UpdateHelp(HelpEntry entry)
        {
            UpdateHelp(entry, true);
        }

        void IHelpPanel.Show()
        {
            // Expands the panel to PANEL_HEIGHT (320) from its collapsed height.
            ControlAnimation.ForPanel.RestoreVertically(this, PANEL_HEIGHT);
        }

        void IHelpPanel.Hide()
        {
            Hide();
        }

        #endregion

        /// <summary>
        /// The bAddHistory flag tells a new request (true) apart from moving through history
        /// (false), so back/forward clicks don't push the entry they land on.
        /// </summary>
        void UpdateHelp(HelpEntry entry, bool bAddHistory)
        {
            // An entry equal to the current one is ignored, so asking for it again neither
            // re-renders it nor adds a duplicate history item.
            if (mEntry == entry)
                return;

            // mEntry is set before the help data is fetched, so a null result below still changes
            // the current entry while the text and buttons stay as they were.
            mEntry = entry;

            if (!mbInitialised)
                BuildComponents();

            // Related entries are chosen by view and product flavor and are passed into the help
            // data, where they can become part of the rendered text.
            List<HelpEntry> relatedHelp = GetRelatedHelp(mViewType, entry, mbIsGluon);

            HelpData helpData = HelpDataFromHelpEntry.Get(
                entry, relatedHelp, mParameters, HelpMarkupParser.CurrentPlatform);

            if (helpData == null)
                return;

            mTextEditor.Text = helpData.CleanText;

            // The old generator must go first: its link and format offsets belong to the previous
            // text and would style the wrong characters of the new one.
            mTextEditor.TextArea.TextView.ElementGenerators.Clear();
            mTextEditor.TextArea.TextView.ElementGenerators.Add(
                new HelpMarkupElementGenerator(
                    helpData.Links, helpData.FormattedBlocks, OnLinkClicked));

            // The checkbox mirrors the saved setting each time an entry is shown; OkButton_Click
            // writes it back.
            mDisableAllHelpCheckButton.IsChecked =
                PlasticGuiConfig.Get().Configuration.DisableAllHelp;

            if (bAddHistory)
                mNavigation.AddHistory(entry);

            // The buttons are refreshed after the history changes, so their enabled and visible
            // states match the new position.
            SetupNavigationButtons(
                mNavigateBackButton,
                mNavigateForwardButton,
                mNavigation);
        }

        /// <summary>
        /// The flavor flag alone decides the source of related help; the two branches share a
        /// signature and differ only in the class they call.
        /// </summary>
        static List<HelpEntry> GetRelatedHelp(
            ViewType view, HelpEntry help, bool bIsGluon)
        {
            if (bIsGluon)
                return GluonHelpRelatedViews.GetRelatedHelp(view, help);

            return PlasticHelpRelatedViews.GetRelatedHelp(view, help);
        }

        /// <summary>
        /// Does nothing before the first build or after Dispose; otherwise it clears the content
        /// and then animates the panel closed.
        /// </summary>
        void Hide()
        {
            if (!mbInitialised || mbDisposed)
                return;

            ClearData();

            ControlAnimation.ForPanel.MinimizeVertically(this);
        }

        /// <summary>
        /// Resetting mEntry to None lets the next UpdateHelp show an entry even if it equals the
        /// one just hidden.
        /// </summary>
        void ClearData()
        {
            mEntry = HelpEntry.None;
            mTextEditor.TextArea.TextView.ElementGenerators.Clear();
            mTextEditor.Clear();
            // The checkbox is reset to unchecked here; UpdateHelp reloads it from the
            // configuration the next time an entry is shown.
            mDisableAllHelpCheckButton.IsChecked = false;
            mNavigation.Clear();
        }

        /// <summary>
        /// The entry from NavigateBack is shown without bAddHistory, so the history position moves
        /// but its contents don't grow.
        /// </summary>
        void NavigateBackButton_Click(object sender, EventArgs e)
        {
            UpdateHelp(mNavigation.NavigateBack(), false);
        }

        void NavigateForwardButton_Click(object sender, EventArgs e)
        {
            UpdateHelp(mNavigation.NavigateForward(), false);
        }

        /// <summary>
        /// Saves only when OK is pressed, so toggling the checkbox alone changes nothing in the
        /// configuration.
        /// </summary>
        void OkButton_Click(object sender, EventArgs args)
        {
            PlasticGui.PlasticGuiConfigData data = PlasticGuiConfig.Get().Configuration;
            // IsChecked is a nullable bool; comparing it with true counts an indeterminate (null)
            // state as unchecked.
            data.DisableAllHelp = mDisableAllHelpCheckButton.IsChecked == true;
            PlasticGuiConfig.Get().Save();

            Hide();
        }

        /// <summary>
        /// The generator calls this from the editor's pointer handling; any exception is passed to
        /// ExceptionsHandler so it does not escape into the editor's input handling.
        /// </summary>
        void OnLinkClicked(string link)
        {
            try
            {
                HelpLinkClicked.Process(
                    link,
                    HelpLinkClicked.GetViewActions(mActions, mViewType),
                    this);
            }
            catch (Exception ex)
            {
                ExceptionsHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Sets an arrow cursor whenever the pointer moves over the TextView; link elements set a
        /// hand cursor in their own OnQueryCursor.
        /// </summary>
        void TextEditor_PointerMoved(object sender, PointerEventArgs e)
        {
            TextView textView = e.Source as TextView;

            if (textView != null)
                textView.Cursor = new Cursor(StandardCursorType.Arrow);
        }

        /// <summary>
        /// Each button is enabled only when history allows a move in its direction, and both are
        /// hidden together when CanNavigate reports no navigation at all.
        /// </summary>
        static void SetupNavigationButtons(
            Button backButton,
            Button forwardButton,
            NavigationList<HelpEntry> navigationList)
        {
            backButton.IsEnabled = navigationList.CanNavigateBack();
            forwardButton.IsEnabled = navigationList.CanNavigateForward();

            bool bIsVisible = navigationList.CanNavigate();

            backButton.IsVisible = bIsVisible;
            forwardButton.IsVisible = bIsVisible;
        }

        /// <summary>
        /// Docked children are added before the ScrollViewer, which is added last and so takes the
        /// space left over. In the Gluon layout the outer separators go in first, so they frame
        /// every later child.
        /// </summary>
        void BuildComponents()
        {
            Background = ThemeBrushes.GetBrush(
                ThemeBrushes.Name.ControlBackgroundBrush);

            if (mbIsGluon)
            {
                Panel topHorizontalBaseSeparator =
                    ControlBuilder.Separators.CreateHorizontalSeparator();

                Panel leftVerticalBaseSeparator =
                    ControlBuilder.Separators.CreateVerticalSeparator();

                Panel rightVerticalBaseSeparator =
                    ControlBuilder.Separators.CreateVerticalSeparator();

                DockPanel.SetDock(topHorizontalBaseSeparator, Dock.Bottom);
                DockPanel.SetDock(leftVerticalBaseSeparator, Dock.Left);
                DockPanel.SetDock(rightVerticalBaseSeparator, Dock.Right);

                Children.Add(topHorizontalBaseSeparator);
                Children.Add(leftVerticalBaseSeparator);
                Children.Add(rightVerticalBaseSeparator);

                Margin = new Thickness(0, 5, 0, 0);
            }

            Panel horizontalSeparator = ControlBuilder.Separators.CreateHorizontalSeparator();
            Panel buttonsArea = CreateButtonsArea();

            // Both are docked Top and added in this order, so the separator sits above the buttons
            // area and both sit above the editor.
            DockPanel.SetDock(horizontalSeparator, Dock.Top);
            DockPanel.SetDock(buttonsArea, Dock.Top);

            Children.Add(horizontalSeparator);
            Children.Add(buttonsArea);

            ScrollViewer scrollview = new ScrollViewer();
            scrollview.Content = CreateTextEditor();
            Children.Add(scrollview);

            // Set only after every control exists, because Hide, InitForView and Dispose use this
            // flag to decide whether they may touch the controls.
            mbInitialised = true;
        }

        /// <summary>
        /// Makes a read-only editor with a transparent caret so the help reads as static text. The
        /// text area is at most TEXT_MAX_WIDTH (1000) wide, centred, with HORIZONTAL_MARGIN (40) on
        /// each side.
        /// </summary>
        Control CreateTextEditor()
        {
            mTextEditor = new TextEditor();

            mTextEditor.IsReadOnly = true;
            mTextEditor.TextArea.Caret.CaretBrush = Avalonia.Media.Brushes.Transparent;
            mTextEditor.TextArea.Options.AllowScrollBelowDocument = false;
            mTextEditor.TextArea.MaxWidth = TEXT_MAX_WIDTH;
            mTextEditor.TextArea.HorizontalAlignment = HorizontalAlignment.Center;
            mTextEditor.TextArea.Margin = new Thickness(HORIZONTAL_MARGIN, 0);
            mTextEditor.WordWrap = true;

            mTextEditor.SearchResultsBrush = ThemeBrushes.GetBrush(
                ThemeBrushes.Name.TextEditorSearchResultBrush);

            mTextEditor.Margin = new Thickness(10, 0, 0, 0);

            // Subscribed through mEventExceptionsCatcher so Dispose can unsubscribe it with the
            // matching Unset call.
            mEventExceptionsCatcher.SetPointerMovedEvent(mTextEditor, TextEditor_PointerMoved);

            return mTextEditor;
        }

        /// <summary>
        /// Back and forward are docked left in that order. OK is docked right before the checkbox,
        /// so OK is the rightmost control and the checkbox, added last, fills the rest and aligns
        /// right next to it.
        /// </summary>
        Panel CreateButtonsArea()
        {
            DockPanel result = new DockPanel();
            result.Margin = new Thickness(10);

            mNavigateBackButton =
                ControlBuilder.Buttons.CreateButton(
                    PlasticImages.GetImage(PlasticImages.Name.ButtonChevronLeft), 18);
            SetHelpNavigationButtonStyle(mNavigateBackButton);

            mEventExceptionsCatcher.SetClickEvent(
                mNavigateBackButton, NavigateBackButton_Click);

            mNavigateBackButton.OpacityMask =
                ThemeBrushes.GetBrush(
                    ThemeBrushes.Name.ControlBackgroundBrush);

            mNavigateForwardButton =
                ControlBuilder.Buttons.CreateButton(
                    PlasticImages.GetImage(PlasticImages.Name.ButtonChevronRight), 18);
            SetHelpNavigationButtonStyle(mNavigateForwardButton);

            mEventExceptionsCatcher.SetClickEvent(
                mNavigateForwardButton, NavigateForwardButton_Click);

            mNavigateForwardButton.HorizontalAlignment = HorizontalAlignment.Right;

            mNavigateForwardButton.OpacityMask =
                ThemeBrushes.GetBrush(
                    ThemeBrushes.Name.ControlBackgroundBrush);

            mDisableAllHelpCheckButton = ControlBuilder.Checkboxes.CreateCheckBox(
                PlasticLocalization.GetString(
                    PlasticLocalization.Name.DisableAllHelp));

            mDisableAllHelpCheckButton.Margin = new Thickness(5, 0, 0, 0);
            mDisableAllHelpCheckButton.HorizontalAlignment = HorizontalAlignment.Right;

            // The OK label comes from the caller of BuildForPlastic or BuildForGluon.
            mOkButton = ControlBuilder.Buttons.CreatePrimaryButton(mOkButtonText);

            mEventExceptionsCatcher.SetClickEvent(mOkButton, OkButton_Click);

            mOkButton.Margin = new Thickness(5, 0, 0, 0);

            mOkButton.MinWidth = 100;

            DockPanel.SetDock(mNavigateBackButton, Dock.Left);
            DockPanel.SetDock(mNavigateForwardButton, Dock.Left);
            DockPanel.SetDock(mDisableAllHelpCheckButton, Dock.Right);
            DockPanel.SetDock(mOkButton, Dock.Right);

            result.Children.Add(mNavigateBackButton);
            result.Children.Add(mNavigateForwardButton);
            result.Children.Add(mOkButton);
            result.Children.Add(mDisableAllHelpCheckButton);

            return result;
        }

        /// <summary>
        /// The cast assumes CreateButton set an Image as the button content; any other content
        /// makes this throw. The image is resized to HELP_NAVIGATION_BUTTON_SIZE (32) on both
        /// sides, and padding and minimum height are removed.
        /// </summary>
        static void SetHelpNavigationButtonStyle(Button button)
        {
            button.Padding = new Thickness(0);
            button.MinHeight = 0;

            Avalonia.Controls.Image buttonImage = (Avalonia.Controls.Image)button.Content;
            buttonImage.Width = HELP_NAVIGATION_BUTTON_SIZE;
            buttonImage.Height = HELP_NAVIGATION_BUTTON_SIZE;
        }

        /// <summary>
        /// While this is false every control field below is null, so members that run before
        /// BuildComponents check it first.
        /// </summary>
        bool mbInitialised = false;
        bool mbDisposed = false;

        ViewType mViewType = ViewType.None;

        HelpEntry mEntry = HelpEntry.None;
        Button mNavigateBackButton;
        Button mNavigateForwardButton;
        CheckBox mDisableAllHelpCheckButton;
        Button mOkButton;
        TextEditor mTextEditor;

        /// <summary>
        /// Maps each view type to its link actions; OnLinkClicked looks up the entry for mViewType.
        /// </summary>
        Dictionary<ViewType, Dictionary<HelpAction, Action>> mActions =
            new Dictionary<ViewType, Dictionary<HelpAction, Action>>();

        /// <summary>
        /// History shared by UpdateHelp, the back/forward handlers and SetupNavigationButtons; it
        /// is cleared on InitForView and on Hide.
        /// </summary>
        NavigationList<HelpEntry> mNavigation = new NavigationList<HelpEntry>();

        /// <summary>
        /// Null until InitForView runs; it is passed as is to HelpDataFromHelpEntry.
        /// </summary>
        Dictionary<string, string> mParameters;
        readonly string mOkButtonText;
        readonly bool mbIsGluon;

        readonly EventExceptionsCatcher mEventExceptionsCatcher =
            new EventExceptionsCatcher();

        const int PANEL_HEIGHT = 320;
        const int TEXT_MAX_WIDTH = 1000;
        const int HORIZONTAL_MARGIN = 40;
        const int HELP_NAVIGATION_BUTTON_SIZE = 32;

    }
}
