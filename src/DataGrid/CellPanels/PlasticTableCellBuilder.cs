/*
 * CreateCellControl builds a CellControl and fills it. UpdateCellControl finds the CellControl
 * inside a recycled cell and refills it for the new node, and DisposeCellControl releases it. Fill
 * rebuilds the parts only when the sequence of render types changes; otherwise it only resets each
 * part's data. Checkbox clicks all go to one static handler, which finds the row's action through
 * the checkbox's Tag. The single static EventExceptionsCatcher is shared by every cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.VisualTree;

using AppUiFramework.Controls;
using AppUiFramework.Exceptions;
using AppUiFramework.Table.CellPanels;
using AppUiFramework.Theme;

using RenderType = AppUiFramework.DataGrid.PlasticTableColumn.RenderType;

namespace AppUiFramework.DataGrid.CellPanels
{
    /// <summary>
    /// Builds the control of a table cell: for each PlasticTableCell, one part for each render
    /// type of the column, in the order of RenderType, side by side. Recycled controls are
    /// refilled for their new row, and their handlers released when they are cleared.
    /// </summary>
    public static class PlasticTableCellBuilder
    {
        public interface ICellPanelWithText
        {
            void SetText(string text);
        }

        public static Control CreateCellControl<T>(
            RenderType renderTypes,
            PlasticTableCell[] cells,
            HorizontalAlignment contentAlignment,
            T node) where T : class
        {
            // Each cell built here gets the same fixed height from ControlBuilder.TableCell.
            CellControl result = new CellControl
            {
                HorizontalAlignment = contentAlignment,
                VerticalAlignment = VerticalAlignment.Center,
                Height = ControlBuilder.TableCell.Height
            };

            Fill(result, renderTypes, cells, node);
            return result;
        }

        public static void UpdateCellControl<T>(
            RenderType renderTypes,
            PlasticTableCell[] cells,
            Control cell,
            T node) where T : class
        {
            // Searching with the control itself included finds the CellControl whether cell is
            // that control or wraps it.
            CellControl cellControl = cell.FindDescendantOfType<CellControl>(true);
            // A null node leaves the cell showing its previous content.
            if (cellControl == null || node == null)
                return;

            Fill(cellControl, renderTypes, cells, node);
        }

        public static void DisposeCellControl(RenderType renderTypes, Control cell)
        {
            CellControl cellControl = cell.FindDescendantOfType<CellControl>(true);
            if (cellControl == null)
                return;

            Release(cellControl);
        }

        static void Fill<T>(CellControl cellControl, RenderType renderTypes, PlasticTableCell[] cells, T node)
            where T : class
        {
            // Each cell takes one part per set flag, in ascending flag value, whatever order the
            // flags were combined in. For Image|Text and cells A and B, the parts are (A,Image),
            // (A,Text), (B,Image), (B,Text). An empty cells array gives no parts.
            List<(PlasticTableCell, RenderType)> parts = cells
                .SelectMany(cell => Enum.GetValues<RenderType>()
                    .Where(renderType => renderTypes.HasFlag(renderType))
                    .Select(renderType => (cell, renderType)))
                .ToList();

            // Only the render-type sequence is compared, not the cells, so a recycled control with
            // the same layout keeps its children. Any difference in count or order clears all
            // parts and rebuilds them. A new control has an empty list, so it is built on its
            // first fill unless there are no parts.
            if (!parts.Select(part => part.Item2).SequenceEqual(cellControl.RenderTypes))
            {
                Release(cellControl);
                cellControl.RenderTypes = parts.Select(part => part.Item2).ToList();

                foreach ((PlasticTableCell _, RenderType renderType) in parts)
                    cellControl.Children.Add(CreatePart(renderType));
            }

            // Children were created in parts order, so child i always holds part i.
            for (int i = 0; i < parts.Count; i++)
                SetPartData(cellControl.Children[i], parts[i].Item2, parts[i].Item1, node);
        }

        static Control CreatePart(RenderType renderType)
        {
            switch (renderType)
            {
                case RenderType.CheckBox:
                    CheckBox checkBox = ControlBuilder.Checkboxes.CreateCheckBox();
                    checkBox.VerticalAlignment = VerticalAlignment.Center;
                    // The click handler is attached once, when the part is created; the action it
                    // runs comes from Tag, which each fill replaces.
                    mEventExceptionsCatcher.SetClickEvent(checkBox, CheckBox_Click);
                    return checkBox;
                case RenderType.Image:
                    Image image = ControlBuilder.Images.CreateImage(null);
                    return new ImageCellPanel(image) { Child = image, VerticalAlignment = VerticalAlignment.Center };
                case RenderType.Avatars:
                    AvatarGroup avatarGroup = new AvatarGroup { VerticalAlignment = VerticalAlignment.Center };
                    TextBlock avatarText = CreateTextBlock();
                    return new AvatarGroupTextCellPanel(avatarGroup, avatarText)
                    {
                        Child = new StackPanel
                        {
                            Orientation = Orientation.Horizontal,
                            Spacing = 5,
                            Children = { avatarGroup, avatarText }
                        }
                    };
                case RenderType.Link:
                    Button linkButton = ControlBuilder.Buttons.CreateLinkLabel(string.Empty);
                    TextBlock linkText = CreateTextBlock();
                    return new LinkTextCellPanel(linkButton, linkText)
                    {
                        Child = new Panel { Children = { linkButton, linkText } },
                        VerticalAlignment = VerticalAlignment.Center
                    };
                case RenderType.Badge:
                    BadgePanel badge = new BadgePanel();
                    return new BadgeCellPanel(badge) { Child = badge, VerticalAlignment = VerticalAlignment.Center };
                default:
                    TextBlock textBlock = CreateTextBlock();
                    return new TextCellPanel(textBlock) { Child = textBlock, VerticalAlignment = VerticalAlignment.Center };
            }
        }

        /// <summary>
        /// Brush and weight are worked out once per part, even for render types that don't use
        /// them.
        /// </summary>
        static void SetPartData<T>(Control part, RenderType renderType, PlasticTableCell cell, T node)
            where T : class
        {
            IBrush brush = GetBrush(cell.Color);
            FontWeight fontWeight = GetFontWeight(cell.Style);

            switch (renderType)
            {
                case RenderType.CheckBox:
                    CheckablePlasticTableCell<T> checkableCell = cell as CheckablePlasticTableCell<T>;
                    // The checkbox is hidden when the cell is not a CheckablePlasticTableCell of
                    // the same T, or when it asks to hide the checkbox.
                    part.IsVisible = checkableCell != null && !checkableCell.HideCheckbox;
                    ((CheckBox)part).IsChecked = checkableCell?.IsChecked;
                    // The closure binds the current node, so a click reports the row now shown. A
                    // null Tag makes the click do nothing.
                    part.Tag = checkableCell == null ? null :
                        (Action<bool>)(isChecked => checkableCell.OnCheckBoxClickedDelegate(node, isChecked));
                    // Classes are cleared first so a recycled checkbox does not keep the previous
                    // row's classes.
                    part.Classes.Clear();
                    if (checkableCell?.Classes != null)
                        part.Classes.AddRange(checkableCell.Classes);
                    return;
                case RenderType.Image:
                    ((ImageCellPanel)part).SetData(cell.Image, cell.ImageWidth, cell.ImageHeight, cell.Tooltip, brush);
                    return;
                case RenderType.Avatars:
                    ((AvatarGroupTextCellPanel)part).SetData(
                        cell.UserNames, cell.Tooltip, cell.ImageWidth, cell.ImageHeight,
                        cell.Text, brush, fontWeight, cell.Inlines, cell.Tooltip == null);
                    return;
                case RenderType.Link:
                    ClickablePlasticTableCell<T> clickableCell = cell as ClickablePlasticTableCell<T>;
                    ((LinkTextCellPanel)part).SetData(
                        clickableCell != null && clickableCell.IsClickable,
                        cell.Text, brush, fontWeight,
                        (sender, e) => clickableCell.OnLinkClickedDelegate(node));
                    return;
                case RenderType.Badge:
                    BadgePlasticTableCell badgeCell = cell as BadgePlasticTableCell;
                    ((Border)part).Child.Width = badgeCell?.BadgeWidth ?? double.NaN;
                    ((BadgeCellPanel)part).SetData(cell.Image, cell.Text, badgeCell?.BadgeColor ?? Colors.Gray);
                    return;
                default:
                    ((TextCellPanel)part).SetData(cell.Text, cell.Tooltip, brush, fontWeight, GetTextAlignment(cell.TextAlignment));
                    TextBlock textBlock = (TextBlock)((Border)part).Child;
                    // Trimming is set on every fill so a recycled text block does not keep the
                    // previous row's mode.
                    textBlock.TextTrimming = cell.UsePathTrimming ? TextTrimming.PathSegmentEllipsis : TextTrimming.CharacterEllipsis;
                    if (cell.Inlines != null)
                        textBlock.Inlines = cell.Inlines;
                    return;
            }
        }

        /// <summary>
        /// Link panels are disposed, and checkbox handlers are removed with their Tag closures
        /// dropped. The type list is then emptied so the next Fill rebuilds from scratch.
        /// </summary>
        static void Release(CellControl cellControl)
        {
            foreach (Control part in cellControl.Children)
            {
                if (part is LinkTextCellPanel linkPanel)
                    linkPanel.Dispose();

                if (part is CheckBox checkBox)
                {
                    mEventExceptionsCatcher.UnsetClickEvent(checkBox, CheckBox_Click);
                    checkBox.Tag = null;
                }
            }

            cellControl.RenderTypes = new List<RenderType>();
            cellControl.Children.Clear();
        }

        /// <summary>
        /// IsChecked == true turns an unset state into false.
        /// </summary>
        static void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            (checkBox.Tag as Action<bool>)?.Invoke(checkBox.IsChecked == true);
        }

        static TextBlock CreateTextBlock()
        {
            TextBlock result = ControlBuilder.TextBlocks.CreateTextBlock();
            result.VerticalAlignment = VerticalAlignment.Center;
            result.TextTrimming = TextTrimming.CharacterEllipsis;
            return result;
        }

        /// <summary>
        /// Green maps to the success brush, red to the error brush, and any other colour to the
        /// normal text brush.
        /// </summary>
        static IBrush GetBrush(PlasticTableCell.ColorType color)
        {
            switch (color)
            {
                case PlasticTableCell.ColorType.Green:
                    return ThemeBrushes.GetBrush(ThemeBrushes.Name.TextSuccessBrush);
                case PlasticTableCell.ColorType.Red:
                    return ThemeBrushes.GetBrush(ThemeBrushes.Name.TextErrorBrush);
                default:
                    return ThemeBrushes.GetBrush(ThemeBrushes.Name.TextBrush);
            }
        }

        /// <summary>
        /// Emphasis maps to semi-bold, and any style not listed maps to normal weight.
        /// </summary>
        static FontWeight GetFontWeight(PlasticTableCell.StyleType style)
        {
            switch (style)
            {
                case PlasticTableCell.StyleType.Lighter:
                    return FontWeight.Light;
                case PlasticTableCell.StyleType.Bold:
                    return FontWeight.Bold;
                case PlasticTableCell.StyleType.ExtraBold:
                    return FontWeight.ExtraBold;
                case PlasticTableCell.StyleType.Emphasis:
                    return FontWeight.SemiBold;
                default:
                    return FontWeight.Normal;
            }
        }

        static TextAlignment GetTextAlignment(PlasticTableCell.Alignment alignment)
        {
            switch (alignment)
            {
                case PlasticTableCell.Alignment.Center:
                    return TextAlignment.Center;
                case PlasticTableCell.Alignment.Right:
                    return TextAlignment.Right;
                default:
                    return TextAlignment.Left;
            }
        }

        /// <summary>
        /// The parts of one cell, side by side, and the render type of each.
        /// </summary>
        class CellControl : StackPanel
        {
            /// <summary>
            /// Parallel to Children: entry i is the render type of child i.
            /// </summary>
            internal List<RenderType> RenderTypes = new List<RenderType>();

            internal CellControl()
            {
                Orientation = Orientation.Horizontal;
                Spacing = 5;
            }
        }

        /// <summary>
        /// Static so that the same handler is added and removed through one shared catcher for
        /// every cell.
        /// </summary>
        static readonly EventExceptionsCatcher mEventExceptionsCatcher = new EventExceptionsCatcher();
    }
}
