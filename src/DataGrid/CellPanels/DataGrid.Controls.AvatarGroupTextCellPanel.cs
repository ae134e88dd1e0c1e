/*
 * Shows a row's user avatars next to a text block in one table cell, using an avatar group and a
 * text block handed in at construction. SetData fills both controls from a row's values. The
 * interface SetText replaces only the text runs and leaves the avatars, colour and tooltip as they
 * are.
 */
using System.Collections.Generic;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Layout;
using Avalonia.Media;

namespace AppUiFramework.DataGrid.CellPanels
{
    public class AvatarGroupTextCellPanel : Border, PlasticTableCellBuilder.ICellPanelWithText
    {
        void PlasticTableCellBuilder.ICellPanelWithText.SetText(string text)
        {
            mTextBlock.Inlines = new InlineCollection() { text };
        }

        internal void SetData(
            List<string> userNames,
            object tooltip,
            double imageWidth,
            double imageHeight,
            string text,
            IBrush brush,
            FontWeight fontWeight,
            InlineCollection inlines,
            bool bShowTextAsTooltip)
        {
            // Without ready-made inlines, the plain text becomes the only run.
            if (inlines == null)
                inlines = new InlineCollection() { text };

            mAvatarGroup.CustomTooltip = tooltip;
            // With null userNames, the text itself becomes the single avatar entry.
            mAvatarGroup.SetAvatars(userNames ?? new List<string> { text });
            Avalonia.Controls.ControlExtensions.InvalidateParentTreeDataGridTemplaceCellsMeasure(mAvatarGroup);

            mTextBlock.Inlines = inlines;
            mTextBlock.Foreground = brush;
            mTextBlock.FontWeight = fontWeight;
            ToolTip.SetTip(mTextBlock, bShowTextAsTooltip ? text : null);

            // DEFAULT_SIZE means "don't override", so the avatar group keeps whatever width or
            // height it already has.
            if (imageWidth != PlasticTableCell.DEFAULT_SIZE)
                mAvatarGroup.Width = imageWidth;

            if (imageHeight != PlasticTableCell.DEFAULT_SIZE)
                mAvatarGroup.Height = imageHeight;

            // Null names and empty text hide the group. An empty list with non-empty text stays
            // visible even though SetAvatars received that empty list.
            mAvatarGroup.IsVisible = userNames?.Count > 0 || !string.IsNullOrEmpty(text);
        }

        internal AvatarGroupTextCellPanel(
            AppUiFramework.Controls.AvatarGroup avatarGroup,
            TextBlock textBlock)
        {
            mAvatarGroup = avatarGroup;
            mTextBlock = textBlock;
        }

        readonly AppUiFramework.Controls.AvatarGroup mAvatarGroup;
        readonly TextBlock mTextBlock;
    }
}
