/*
 * Table cell that shows text in a TextBlock handed to it, with brush, weight, alignment and
 * tooltip set through SetData.
 */
using Avalonia.Controls;
using Avalonia.Media;

using AppUiFramework.DataGrid.CellPanels;

namespace AppUiFramework.Table.CellPanels
{
    public class TextCellPanel : Border, 
        PlasticTableCellBuilder.ICellPanelWithText
    {
        internal TextCellPanel(TextBlock textBlock)
        {
            mTextBlock = textBlock;
        }

        /// <summary>
        /// Sets the text as given, without the tab replacement that SetData applies.
        /// </summary>
        void PlasticTableCellBuilder.ICellPanelWithText.SetText(string text)
        {
            mTextBlock.Text = text;
        }

        internal void SetData(
            string text,
            object tooltip,
            IBrush brush,
            FontWeight fontWeight,
            TextAlignment textAlignment)
        {
            // Null text stays null; any other text has its tabs turned into spaces before display.
            mTextBlock.Text = text == null ? null : Avalonia.StringExtensions.ReplaceTabsBySpaces(text);

            mTextBlock.Foreground = brush;
            mTextBlock.FontWeight = fontWeight;
            mTextBlock.TextAlignment = textAlignment;
            ToolTip.SetTip(this, tooltip);
        }

        readonly TextBlock mTextBlock;
    }
}
