/*
 * Immutable description of what one table cell shows: text or inline runs, an optional image with
 * its size, a tooltip, user names, style, colour, alignment and whether paths are trimmed. Every
 * convenience constructor chains to the full constructor and fills the fields it does not take
 * with fixed defaults: no tooltip, user names, image or inlines, DEFAULT_SIZE for both image
 * dimensions, Normal style, Regular colour, Left alignment and no path trimming. Panels such as
 * ImageCellPanel read the internal fields when they are filled.
 */
using System.Collections.Generic;

using Avalonia.Media;
using Avalonia.Controls.Documents;

namespace AppUiFramework.DataGrid.CellPanels
{
    public class PlasticTableCell
    {
        /// <summary>
        /// Marks an image dimension as not given, and ImageCellPanel then leaves that dimension of
        /// its image unset. For example, ImageWidth -1 and ImageHeight 16 make the panel set only
        /// Height to 16.
        /// </summary>
        public static double DEFAULT_SIZE = -1;

        public enum StyleType
        {
            Normal,
            Lighter,
            Bold,
            ExtraBold,
            Emphasis,
        }

        public enum ColorType
        {
            Regular,
            Green,
            Red,
        }

        public enum Alignment
        {
            Left,
            Center,
            Right,
        }

        /// <summary>
        /// Null unless a constructor taking user names was used; the single-name overloads wrap the
        /// name in a one-element list.
        /// </summary>
        internal readonly List<string> UserNames;
        internal readonly string Text;
        internal readonly object Tooltip;
        internal readonly IImage Image;
        internal readonly StyleType Style;
        internal readonly ColorType Color;
        internal readonly Alignment TextAlignment;
        /// <summary>
        /// Either an explicit size or DEFAULT_SIZE.
        /// </summary>
        internal readonly double ImageWidth;
        internal readonly double ImageHeight;
        internal readonly InlineCollection Inlines;
        internal readonly bool UsePathTrimming;

        public PlasticTableCell(string text):
            this(text, null, null, null, DEFAULT_SIZE, DEFAULT_SIZE, StyleType.Normal, ColorType.Regular, Alignment.Left, null)
        {}

        /// <summary>
        /// Wraps the single user name in a new list, so the cell never shares that list with the
        /// caller.
        /// </summary>
        public PlasticTableCell(string text, string userName):
            this(text, null, new List<string>() { userName }, null, DEFAULT_SIZE, DEFAULT_SIZE, StyleType.Normal, ColorType.Regular, Alignment.Left, null)
        {}

        /// <summary>
        /// Takes the user name list as is, so the cell keeps a reference to the caller's list.
        /// </summary>
        public PlasticTableCell(string text, object tooltip, List<string> userNames, StyleType style):
            this(text, tooltip, userNames, null, DEFAULT_SIZE, DEFAULT_SIZE, style, ColorType.Regular, Alignment.Left, null)
        {}

        public PlasticTableCell(string text, string userName, StyleType style):
            this(text, null, new List<string>() { userName }, null, DEFAULT_SIZE, DEFAULT_SIZE, style, ColorType.Regular, Alignment.Left, null)
        {}

        public PlasticTableCell(string text, StyleType style) :
            this(text, null, null, null, DEFAULT_SIZE, DEFAULT_SIZE, style, ColorType.Regular, Alignment.Left, null)
        { }

        public PlasticTableCell(string text, IImage image):
            this(text, null, null, image, DEFAULT_SIZE, DEFAULT_SIZE, StyleType.Normal, ColorType.Regular, Alignment.Left, null)
        {}

        /// <summary>
        /// Only the image height is taken; the width stays DEFAULT_SIZE, so the image width is left
        /// as it is.
        /// </summary>
        public PlasticTableCell(string text, IImage image, double imageHeight, StyleType style) :
            this(text, null, null, image, DEFAULT_SIZE, imageHeight, style, ColorType.Regular, Alignment.Left, null)
        { }

        public PlasticTableCell(string text, IImage image, StyleType style) :
            this(text, null, null, image, DEFAULT_SIZE, DEFAULT_SIZE, style, ColorType.Regular, Alignment.Left, null)
        { }

        public PlasticTableCell(string text, object tooltip, IImage image, StyleType style) :
            this(text, tooltip, null, image, DEFAULT_SIZE, DEFAULT_SIZE, style, ColorType.Regular, Alignment.Left, null)
        { }

        public PlasticTableCell(string text, StyleType style, Alignment textAlignment) :
            this(text, null, null, null, DEFAULT_SIZE, DEFAULT_SIZE, style, ColorType.Regular, textAlignment, null)
        { }

        public PlasticTableCell(string text, StyleType style, ColorType color) :
            this(text, null, null, null, DEFAULT_SIZE, DEFAULT_SIZE, style, color, Alignment.Left, null)
        { }

        public PlasticTableCell(string text, IImage image, StyleType style, ColorType color) :
            this(text, null, null, image, DEFAULT_SIZE, DEFAULT_SIZE, style, color, Alignment.Left, null)
        { }

        public PlasticTableCell(string text, IImage image, StyleType style, ColorType color, InlineCollection inlines) :
            this(text, null, null, image, DEFAULT_SIZE, DEFAULT_SIZE, style, color, Alignment.Left, inlines)
        { }

        /// <summary>
        /// The only short overload that passes usePathTrimming; all others leave it false through
        /// the full constructor's default.
        /// </summary>
        public PlasticTableCell(string text, IImage image, StyleType style, ColorType color, InlineCollection inlines, bool usePathTrimming) :
            this(text, null, null, image, DEFAULT_SIZE, DEFAULT_SIZE, style, color, Alignment.Left, inlines, usePathTrimming)
        { }

        public PlasticTableCell(string text, IImage image, StyleType style, ColorType color, Alignment textAlignment) :
            this(text, null, null, image, DEFAULT_SIZE, DEFAULT_SIZE, style, color, textAlignment, null)
        { }

        public PlasticTableCell(string text, IImage image, StyleType style, ColorType color, Alignment textAlignment, InlineCollection inlines) :
            this(text, null, null, image, DEFAULT_SIZE, DEFAULT_SIZE, style, color, textAlignment, inlines)
        { }

        /// <summary>
        /// Sets both image dimensions explicitly, unlike the overloads that default them.
        /// </summary>
        public PlasticTableCell(string text, IImage image, double imageWidth, double imageHeight, StyleType style, ColorType color, Alignment textAlignment) :
            this(text, null, null, image, imageWidth, imageHeight, style, color, textAlignment, null)
        { }

        /// <summary>
        /// Assigns every field as given without checks, so null text, image or inlines are stored
        /// as null.
        /// </summary>
        public PlasticTableCell(
            string text,
            object tooltip,
            List<string> userNames,
            IImage image,
            double imageWidth,
            double imageHeight,
            StyleType style,
            ColorType color,
            Alignment textAlignment,
            InlineCollection inlines,
            bool usePathTrimming=false)
        {
            Text = text;
            Tooltip = tooltip;
            UserNames = userNames;
            Image = image;
            ImageWidth = imageWidth;
            ImageHeight = imageHeight;
            Style = style;
            Color = color;
            TextAlignment = textAlignment;
            Inlines = inlines;
            UsePathTrimming = usePathTrimming;
        }
    }
}
