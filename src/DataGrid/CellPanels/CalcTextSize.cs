/*
 * Measures how wide a string would render in a given TextBlock's font, for callers that work
 * through ICalcTextSize. The font settings are copied once in the constructor, so later font
 * changes on that TextBlock do not affect measurements.
 */
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Media.TextFormatting;

using PlasticGui;

namespace AppUiFramework.DataGrid.CellPanels
{
    public class CalcTextSize : ICalcTextSize
    {
        public CalcTextSize(TextBlock textBlock)
        {
            mFontFamily = textBlock.FontFamily;
            mFontStyle = textBlock.FontStyle;
            mFontWeight = textBlock.FontWeight;
            mFontSize = textBlock.FontSize;
        }

        /// <summary>
        /// Builds a new layout on each call and disposes it afterwards. The result is the width of
        /// the text as laid out, cast down to float.
        /// </summary>
        float ICalcTextSize.GetTextWidth(string text)
        {
            var typeface = new Typeface(
                mFontFamily,
                mFontStyle,
                mFontWeight);

            using (var textLayout = new TextLayout(
                text,
                typeface,
                mFontSize,
                null)
            )
            {
                return (float)textLayout.Width;
            }
        }

        readonly FontFamily mFontFamily;
        readonly FontStyle mFontStyle;
        readonly FontWeight mFontWeight;
        readonly double mFontSize;
    }
}
