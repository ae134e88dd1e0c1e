/*
 * Shows a cell's text either as a clickable link button or as a plain text block, toggling which
 * of the two controls is visible. SetData picks the mode. In link mode the panel remembers the one
 * click handler it attached, so it can detach it on the next link setup or on Dispose. Handlers
 * are attached through a single EventExceptionsCatcher shared by every panel.
 */
using System;

using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Interactivity;

using AppUiFramework.Exceptions;

namespace AppUiFramework.DataGrid.CellPanels
{
    internal class LinkTextCellPanel : Border, PlasticTableCellBuilder.ICellPanelWithText
    {
        internal LinkTextCellPanel(
            Button linkButton,
            TextBlock textBlock)
        {
            mLinkButton = linkButton;
            mTextBlock = textBlock;
        }

        /// <summary>
        /// Only updates the plain text block; in link mode the button's content is left unchanged.
        /// </summary>
        void PlasticTableCellBuilder.ICellPanelWithText.SetText(string text)
        {
            mTextBlock.Text = text;
        }

        internal void SetData(
            bool isClickable,
            string text,
            IBrush brush,
            FontWeight fontWeight,
            EventHandler<RoutedEventArgs> eventHandler)
        {
            SetControlVisibilities(
                isClickable,
                text,
                brush,
                fontWeight,
                eventHandler);
        }

        /// <summary>
        /// Detaches the current click handler, if any, so the button stops calling into the last
        /// cell's data.
        /// </summary>
        internal void Dispose()
        {
            UnRegisterClickEvent();
        }

        void RegisterClickEvent(
            EventHandler<RoutedEventArgs> eventHandler)
        {
            mEventHandler = eventHandler;

            mEventExceptionsCatcher.SetClickEvent(
                mLinkButton,
                mEventHandler);
        }

        /// <summary>
        /// Does nothing when no handler is attached, so it can be called from any path without
        /// checking first.
        /// </summary>
        void UnRegisterClickEvent()
        {
            if (mEventHandler == null)
                return;

            mEventExceptionsCatcher.UnsetClickEvent(
                mLinkButton,
                mEventHandler);

            mEventHandler = null;
        }

        void SetAsText(
            string text,
            IBrush brush,
            FontWeight fontWeight)
        {
            mLinkButton.IsVisible = false;
            mTextBlock.IsVisible = true;

            mTextBlock.Text = text;
            mTextBlock.Foreground = brush;
            mTextBlock.FontWeight = fontWeight;
        }

        void SetAsLink(
            string text,
            IBrush brush,
            FontWeight fontWeight,
            EventHandler<RoutedEventArgs> eventHandler)
        {
            mLinkButton.IsVisible = true;
            mTextBlock.IsVisible = false;

            // Detaching first keeps a reused panel from running the previous cell's handler as
            // well as the new one on a single click.
            UnRegisterClickEvent();
            RegisterClickEvent(eventHandler);

            mLinkButton.Content = text;
            mLinkButton.Foreground = brush;
            mLinkButton.FontWeight = fontWeight;
        }

        void SetControlVisibilities(
            bool isClickable,
            string text,
            IBrush brush,
            FontWeight fontWeight,
            EventHandler<RoutedEventArgs> eventHandler)
        {
            if (isClickable)
            {
                SetAsLink(text, brush, fontWeight, eventHandler);
                return;
            }

            SetAsText(text, brush, fontWeight);
        }

        /// <summary>
        /// Null whenever no handler is attached to the link button.
        /// </summary>
        EventHandler<RoutedEventArgs> mEventHandler;

        readonly Button mLinkButton;
        readonly TextBlock mTextBlock;

        static readonly EventExceptionsCatcher mEventExceptionsCatcher =
            new EventExceptionsCatcher();
    }
}
