/*
 * Lays out a sentence in a horizontal wrap panel. Each space-separated word becomes a text block,
 * or a link button when the word starts with a placeholder such as {0}; the button shows the link
 * name at that index. BuildComponents scans the text and CreateControl chooses between link and
 * text. The Add helpers add each control to the panel's children and also to mLinkButtons or
 * mTextBlocks, which Buttons, TextBlocks and Dispose read. A click runs the Action stored in the
 * button's Tag, or treats the Tag as a URL string to open.
 */
using System;
using System.Collections.Generic;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;

using AppUiFramework.Controls;
using AppUiFramework.Exceptions;

using Codice.Client.Common;
using Codice.Utils;

namespace AppUiFramework.Controls
{
    public class MultiLinkLabel : WrapPanel
    {
        public List<Button> Buttons => mLinkButtons;
        public List<TextBlock> TextBlocks => mTextBlocks;

        /// <summary>
        /// Builds the label, then sets every created text block and button to the smaller body font
        /// size; buttons get a top margin of 4 in place of the 3 set by AddLinkToPanel.
        /// </summary>
        public static MultiLinkLabel BuildForMessageBox(MultiLinkLabelData data)
        {
            MultiLinkLabel multiLinkLabel = new MultiLinkLabel(data);

            foreach (TextBlock textBlock in multiLinkLabel.TextBlocks)
                textBlock.FontSize = AppUiFramework.Theme.ThemeFontSizes.GetFontSize(AppUiFramework.Theme.ThemeFontSizes.Name.BodySmallerFontSize);

            foreach (Button linkButton in multiLinkLabel.Buttons)
            {
                linkButton.FontSize = AppUiFramework.Theme.ThemeFontSizes.GetFontSize(AppUiFramework.Theme.ThemeFontSizes.Name.BodySmallerFontSize);
                linkButton.Margin = new Thickness(
                    linkButton.Margin.Left, 4, linkButton.Margin.Right, linkButton.Margin.Bottom);
            }

            return multiLinkLabel;
        }

        public MultiLinkLabel(MultiLinkLabelData data)
        {
            BuildComponents(data);
        }

        public MultiLinkLabel(string text, List<string> linkNames, List<string> linkUrls)
        {
            BuildComponents(new MultiLinkLabelData(text, linkNames, linkUrls));
        }

        public MultiLinkLabel(string text, List<string> linkNames, List<Action> linkActions)
        {
            BuildComponents(new MultiLinkLabelData(text, linkNames, linkActions));
        }

        public MultiLinkLabel(
            string text, string linkName, string linkUrl)
        {
            BuildComponents(new MultiLinkLabelData(text, linkName, linkUrl));
        }

        /// <summary>
        /// Unhooks the click handler from every link button and empties both lists; the controls
        /// themselves stay in the panel's Children.
        /// </summary>
        public void Dispose()
        {
            foreach (Button linkButton in mLinkButtons)
            {
                mEventExceptionsCatcher.UnsetClickEvent(linkButton, ButtonLink_Click);
            }

            mTextBlocks.Clear();
            mLinkButtons.Clear();
        }

        /// <summary>
        /// Tag holds the LinkActions entry given for this link: an Action is invoked, and anything
        /// else is cast to string and passed to OpenBrowser.TryOpen.
        /// </summary>
        static void ButtonLink_Click(
            object sender, EventArgs e)
        {
            object obj = ((Button)sender).Tag;
            Action action = obj as Action;

            if (action != null)
            {
                action.Invoke();
                return;
            }

            OpenBrowser.TryOpen((string)obj);
        }

        void BuildComponents(MultiLinkLabelData data)
        {
            Orientation = Orientation.Horizontal;

            int lastPosition = 0;

            // Each space ends a segment, so "See {0} now" yields "See", "{0}" and "now".
            // Consecutive spaces yield empty segments, which become empty text blocks.
            for (int i = 0; i < data.Text.Length; i++)
            {
                if (data.Text[i] != ' ')
                    continue;

                CreateControl(
                    data.Text, lastPosition, i, data.LinkNames, data.LinkActions);
                lastPosition = i + 1;
            }

            // Skips the final call when the text is empty or ends with a space, because the loop
            // has already handled every segment.
            if (lastPosition >= data.Text.Length)
                return;

            CreateControl(
                data.Text, lastPosition, data.Text.Length,
                data.LinkNames, data.LinkActions);
        }

        void CreateControl(
            string text,
            int start,
            int end,
            List<string> linkNames,
            IReadOnlyList<object> linkUrls)
        {
            if (IsLinkPlaceholder(text, start, end, out int linkIndex))
            {
                AddLinkToPanel(this, linkNames[linkIndex], linkUrls[linkIndex], mLinkButtons, mEventExceptionsCatcher);
            }
            else
            {
                AddTextBlockToPanel(this, text.Substring(start, end - start).Trim(), mTextBlocks);
            }

            // Every segment is followed by a one-space text block; the -1 side margins pull it
            // slightly closer to its neighbours.
            var textBlock = AddTextBlockToPanel(this, " ", mTextBlocks);
            textBlock.Margin = new Thickness(-1, 0, -1, 0);
        }

        /// <summary>
        /// Only the first three characters of the segment are checked, so "{1}," becomes a link to
        /// index 1 and the trailing comma is not shown. A single character is parsed as the index,
        /// which limits it to 0 through 9; an index past the end of linkNames makes its indexer in
        /// CreateControl throw.
        /// </summary>
        static bool IsLinkPlaceholder(string text, int start, int end, out int linkIndex)
        {
            linkIndex = -1;

            if (end - start < 3)
                return false;

            if (text[start] != '{')
                return false;

            if (text[start + 2] != '}')
                return false;

            return int.TryParse(text[start + 1].ToString(), out linkIndex);
        }

        static void AddLinkToPanel(
            Panel linePanel,
            string text,
            object action,
            List<Button> linkButtons,
            EventExceptionsCatcher eventExceptionsCatcher)
        {
            Button linkButton = ControlBuilder.Buttons.CreateLinkLabel(text);
            linkButton.Margin = new Thickness(0, 3, 0, 0);
            linkButton.VerticalAlignment = VerticalAlignment.Center;
            linkButton.Tag = action;

            // Registering through mEventExceptionsCatcher lets Dispose remove the same handler
            // with UnsetClickEvent.
            eventExceptionsCatcher.SetClickEvent(linkButton, ButtonLink_Click);

            linePanel.Children.Add(linkButton);
            linkButtons.Add(linkButton);
        }

        static TextBlock AddTextBlockToPanel(
            Panel linePanel, string text, List<TextBlock> textBlocks)
        {
            TextBlock textBlock = ControlBuilder.TextBlocks.CreateTextBlock(text);
            textBlock.VerticalAlignment = VerticalAlignment.Center;
            linePanel.Children.Add(textBlock);

            textBlocks.Add(textBlock);
            return textBlock;
        }

        readonly List<TextBlock> mTextBlocks = new List<TextBlock>();
        readonly List<Button> mLinkButtons = new List<Button>();
        readonly EventExceptionsCatcher mEventExceptionsCatcher = new EventExceptionsCatcher();
    }
}
