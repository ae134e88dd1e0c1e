/*
 * A search text box that filters an IFilterableTable. Text changes go through a
 * DelayedActionRunner built with a delay of 250 and ApplyFilter as its action. ApplyFilter wraps
 * the current text in a Filter and hands it to the table. A separate listener control gets a
 * key-down handler: when the search shortcut matches and the entry is enabled, the box's text is
 * selected and the box is focused. Both handlers are registered through one
 * EventExceptionsCatcher, and Dispose unhooks them with that same instance.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Layout;

using Codice.Client.Common.Threading;
using PlasticAvalonia.Ui;
using PlasticGui;

using AppUiFramework.Exceptions;

namespace AppUiFramework
{
    public class FilterEntry : UserControl
    {
        public string Watermark { set { mFilterTextBox.Watermark = value; } }

        /// <summary>
        /// filterableTable may be null, and ApplyFilter then returns without filtering.
        /// </summary>
        public FilterEntry(IFilterableTable filterableTable, Control keyDownEventListener)
        {
            mFilterableTable = filterableTable;
            mKeyDownEventListener = keyDownEventListener;

            mRunner = new DelayedActionRunner(
                250,
                ApplyFilter);

            // Creates mFilterTextBox, so it must run before anything touches the box, including
            // the key handler registered next.
            BuildComponents();

            mEventExceptionsCatcher.SetKeyDownEvent(
                keyDownEventListener, Control_KeyDown);
        }

        public void SetText(string text)
        {
            mFilterTextBox.Text = text;
        }

        public string GetText()
        {
            return mFilterTextBox.Text;
        }

        /// <summary>
        /// A NaN width lets layout size the box, and the stretched vertical panel makes it fill the
        /// available width. The fixed 150 width and the 5/5 margins are dropped.
        /// </summary>
        public void EnableDynamicWidth()
        {
            mFilterTextBox.Width = double.NaN;
            mFilterTextBox.Margin = new Thickness();
            mContent.HorizontalAlignment = HorizontalAlignment.Stretch;
            mContent.Orientation = Orientation.Vertical;
        }

        public void SetCustomMargin(Thickness margin)
        {
            mFilterTextBox.Margin = margin;
        }

        public Filter GetFilter()
        {
            return new Filter(mFilterTextBox.Text);
        }

        public void ClearFilter()
        {
            mFilterTextBox.Text = string.Empty;
        }

        public void ClearFilterAndApplyImmediately()
        {
            // The flag mutes FilterTextBox_TextChanged while clearing, so no delayed run is queued
            // on top of the immediate one. The finally block turns it back on even if ApplyFilter
            // throws.
            try
            {
                mTextChangedEventIsEnabled = false;
                ClearFilter();
                ApplyFilter();
            }
            finally
            {
                mTextChangedEventIsEnabled = true;
            }
        }

        /// <summary>
        /// Unhooks the handlers added in the constructor and BuildComponents. Without this call the
        /// listener control keeps a handler pointing at this entry.
        /// </summary>
        public void Dispose()
        {
            mEventExceptionsCatcher.UnsetObservableTextProperty(
                mFilterTextBox, FilterTextBox_TextChanged);
            mEventExceptionsCatcher.UnsetKeyDownEvent(
                mKeyDownEventListener, Control_KeyDown);
        }

        public void ApplyFilter()
        {
            if (mFilterableTable == null)
                return;

            mFilterableTable.ApplyFilter(GetFilter());
        }

        public void SetFocus()
        {
            mFilterTextBox.FocusAsync();
        }

        void Control_KeyDown(object sender, KeyEventArgs keyEvent)
        {
            if (!GetPlasticShortcut.ForSearch().Matches(keyEvent))
                return;

            if (!IsEnabled)
                return;

            // Marking the event handled stops it from reaching later handlers once the shortcut
            // has been used here.
            keyEvent.Handled = true;
            SelectAllAndSetFocus();
        }

        void SelectAllAndSetFocus()
        {
            mFilterTextBox.SelectAll();
            SetFocus();
        }

        void FilterTextBox_TextChanged(string text)
        {
            if (!mTextChangedEventIsEnabled)
                return;

            // Null text is ignored, but an empty string still schedules a run.
            if (text == null)
                return;

            mRunner.Run();
        }

        void BuildComponents()
        {
            mContent = new StackPanel();
            mContent.Orientation = Orientation.Horizontal;
            mContent.HorizontalAlignment = HorizontalAlignment.Right;

            mFilterTextBox = ControlBuilder.TextBoxes.CreateSearchTextBox();
            mFilterTextBox.Margin = new Thickness(TEXTBOX_LEFT_MARGIN, 0, TEXTBOX_RIGHT_MARGIN, 0);
            mFilterTextBox.Width = TEXTBOX_WIDTH;
            mFilterTextBox.Watermark = PlasticLocalization.GetString(PlasticLocalization.Name.NameColumn);
            mEventExceptionsCatcher.SetObservableTextProperty(
                mFilterTextBox, FilterTextBox_TextChanged);
            mContent.Children.Add(mFilterTextBox);

            Content = mContent;
        }

        const int TEXTBOX_LEFT_MARGIN = 5;
        const int TEXTBOX_RIGHT_MARGIN = 5;
        const int TEXTBOX_WIDTH = 150;

        readonly DelayedActionRunner mRunner;
        readonly IFilterableTable mFilterableTable;
        readonly Control mKeyDownEventListener;

        TextBox mFilterTextBox;
        StackPanel mContent;
        /// <summary>
        /// Cleared only for the duration of ClearFilterAndApplyImmediately.
        /// </summary>
        bool mTextChangedEventIsEnabled = true;

        readonly EventExceptionsCatcher mEventExceptionsCatcher =
            new EventExceptionsCatcher();
    }
}
