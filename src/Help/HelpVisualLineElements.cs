/*
 * Renders help markup inside AvaloniaEdit. HelpMarkupElementGenerator receives link and format
 * spans as document offsets and lengths in the help text. For each position the editor asks about,
 * it finds the nearest span starting there or later and replaces that stretch with a custom
 * element. A link element draws with the theme highlight brush and an underline, shows a hand
 * cursor and passes its URI to a callback when pressed. A format element changes font size,
 * weight, style or decoration according to its FormatType.
 */
using AppUiFramework.Theme;

using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Media.TextFormatting;

using AvaloniaEdit.Rendering;

using PlasticGui.Help;
using static PlasticGui.Help.HelpFormat;

namespace AppUiFramework.Help
{
    /// <summary>
    /// One link span in the help text; the generator sets its length to the span length from
    /// HelpLink.
    /// </summary>
    internal class VisualLineHelpLinkText : VisualLineLinkText
    {
        internal VisualLineHelpLinkText(
            VisualLine parentVisualLine,
            int length,
            string navigateUri,
            System.Action<string> lineClickAction)
            : base(parentVisualLine, length)
        {
            mNavigateUri = navigateUri;
            mLineClickAction = lineClickAction;
        }

        /// <summary>
        /// Builds the base run, then sets the highlight foreground and an underline on this
        /// element's TextRunProperties.
        /// </summary>
        public override TextRun CreateTextRun(
            int startVisualColumn, ITextRunConstructionContext context)
        {
            TextRun run = base.CreateTextRun(startVisualColumn, context);

            TextRunProperties.SetForegroundBrush(
                ThemeBrushes.GetBrush(ThemeBrushes.Name.HighlightBrush));

            TextRunProperties.SetTextDecorations(TextDecorations.Underline);

            return run;
        }

        /// <summary>
        /// Shows a hand cursor over the link. Marking the event handled ends the cursor query at
        /// this element.
        /// </summary>
        protected override void OnQueryCursor(PointerEventArgs e)
        {
            InputElement element = e.Source as InputElement;
            if (element != null)
                element.Cursor = new Cursor(StandardCursorType.Hand);

            e.Handled = true;
        }

        /// <summary>
        /// Passes the URI to the callback given by the generator (HelpPanel.OnLinkClicked) and
        /// marks the press handled.
        /// </summary>
        protected override void OnPointerPressed(PointerPressedEventArgs e)
        {
            mLineClickAction(mNavigateUri);
            e.Handled = true;
        }

        readonly string mNavigateUri;
        readonly System.Action<string> mLineClickAction;
    }

    /// <summary>
    /// One formatted span; its length comes from HelpFormat.Length and its style from the
    /// FormatType.
    /// </summary>
    internal class VisualLineHelpFormatText : VisualLineText
    {
        internal VisualLineHelpFormatText(
            VisualLine parentVisualLine,
            int length,
            FormatType formatType)
            : base(parentVisualLine, length)
        {
            mFormatType = formatType;
        }

        /// <summary>
        /// The properties are set before base.CreateTextRun so the run is built with them. Title
        /// gets size 20 and bold; Subtitle gets semibold at the default size; Emphasize is
        /// underlined; Code uses the bold monospace family; Note is italic. Any other type keeps
        /// the default look.
        /// </summary>
        public override TextRun CreateTextRun(
            int startVisualColumn, ITextRunConstructionContext context)
        {
            switch (mFormatType)
            {
                case FormatType.Title:
                    TextRunProperties.SetFontRenderingEmSize(H1_HEADER_FONT_SIZE);
                    TextRunProperties.SetTypeface(new Typeface(
                        ThemeFontFamilies.GetFontFamily(
                            ThemeFontFamilies.Name.DefaultFontFamily),
                        FontStyle.Normal, FontWeight.Bold, FontStretch.Normal));
                    break;
                case FormatType.Subtitle:
                    TextRunProperties.SetTypeface(new Typeface(
                        ThemeFontFamilies.GetFontFamily(
                            ThemeFontFamilies.Name.DefaultFontFamily),
                        FontStyle.Normal, FontWeight.SemiBold, FontStretch.Normal));
                    break;
                case FormatType.Emphasize:
                    TextRunProperties.SetTextDecorations(TextDecorations.Underline);
                    break;
                case FormatType.Code:
                    TextRunProperties.SetTypeface(new Typeface(
                        ThemeFontFamilies.GetFontFamily(
                            ThemeFontFamilies.Name.DefaultMonospaceFontFamily),
                        FontStyle.Normal, FontWeight.Bold, FontStretch.Normal));
                    break;
                case FormatType.Note:
                    TextRunProperties.SetTypeface(new Typeface(
                        ThemeFontFamilies.GetFontFamily(
                            ThemeFontFamilies.Name.DefaultFontFamily),
                        FontStyle.Italic, FontWeight.Normal, FontStretch.Normal));
                    break;
                default:
                    break;
            }

            return base.CreateTextRun(startVisualColumn, context);
        }

        readonly FormatType mFormatType;

        /// <summary>
        /// Only the Title case uses this size; every other case keeps the editor's default font
        /// size.
        /// </summary>
        const double H1_HEADER_FONT_SIZE = 20;
    }

    /// <summary>
    /// Holds the link and format lists for one help text; HelpPanel makes a new instance for each
    /// entry it shows.
    /// </summary>
    public class HelpMarkupElementGenerator : VisualLineElementGenerator
    {
        public HelpMarkupElementGenerator(
            System.Collections.Generic.List<HelpLink> helpLinks,
            System.Collections.Generic.List<HelpFormat> helpFormats,
            System.Action<string> onLinkClickedAction)
        {
            mOnLinkClickedAction = onLinkClickedAction;
            mHelpLinks = helpLinks;
            mHelpFormats = helpFormats;
        }

        /// <summary>
        /// Tells the editor the earliest offset, from startOffset to the end of the line, where a
        /// link or format span starts, or -1 when none is left, so plain text runs up to that
        /// point.
        /// </summary>
        public override int GetFirstInterestedOffset(int startOffset)
        {
            object unused;
            return GetMatchOffset(
                startOffset, CurrentContext, mHelpLinks, mHelpFormats, out unused);
        }

        /// <summary>
        /// Recomputes the nearest match and builds an element only when it starts exactly at
        /// offset; otherwise it returns null and the text there stays plain.
        /// </summary>
        public override VisualLineElement ConstructElement(int offset)
        {
            object matchedMarkup;

            int markupOffset = GetMatchOffset(
                offset, CurrentContext, mHelpLinks, mHelpFormats, out matchedMarkup);

            if (markupOffset == -1)
                return null;

            if (markupOffset != offset)
                return null;

            return ConstructElementFromMatch(
                matchedMarkup, CurrentContext.VisualLine, mOnLinkClickedAction);
        }

        /// <summary>
        /// Scans all links, then all formats, and a span replaces the current best only if its
        /// position is strictly smaller. On a tie the first span found wins, so a link beats a
        /// format at the same offset. For example, with startOffset 10, a link at 15 and a format
        /// at 12, the result is 12 and the format.
        /// </summary>
        static int GetMatchOffset(
            int startOffset,
            ITextRunConstructionContext currentContext,
            System.Collections.Generic.List<HelpLink> helpLinks,
            System.Collections.Generic.List<HelpFormat> helpFormats,
            out object matchedMarkup)
        {
            const int NOT_FOUND = -1;

            matchedMarkup = null;

            // The range ends at the end of the visual line's last document line, so spans on lines
            // joined into this visual line are found too.
            int endOffset = currentContext.VisualLine.LastDocumentLine.EndOffset;

            AvaloniaEdit.Utils.StringSegment relevantText = currentContext.GetText(
                startOffset, endOffset - startOffset);

            // int.MaxValue means nothing has matched yet; any span in range is smaller and
            // replaces it.
            int currentMatchOffset = int.MaxValue;

            foreach (HelpLink helpLink in helpLinks)
            {
                if (!IsMatch(
                        startOffset,
                        startOffset + relevantText.Count,
                        helpLink.Position,
                        currentMatchOffset))
                {
                    continue;
                }

                currentMatchOffset = helpLink.Position;
                matchedMarkup = helpLink;
            }

            foreach (HelpFormat format in helpFormats)
            {
                if (!IsMatch(
                        startOffset,
                        startOffset + relevantText.Count,
                        format.Position,
                        currentMatchOffset))
                {
                    continue;
                }

                currentMatchOffset = format.Position;
                matchedMarkup = format;
            }

            // The sentinel never changed, so no span lies in range.
            if (currentMatchOffset == int.MaxValue)
                return NOT_FOUND;

            return currentMatchOffset;
        }

        /// <summary>
        /// Both range bounds are inclusive, so a span may start exactly at the end of the line. The
        /// position must also be strictly below the current best.
        /// </summary>
        static bool IsMatch(
            int startOffset, int endOffset, int position, int currentMatch)
        {
            if (position < startOffset)
                return false;

            if (position > endOffset)
                return false;

            if (!(position < currentMatch))
                return false;

            return true;
        }

        /// <summary>
        /// Tries the object as a HelpLink first, then as a HelpFormat, and builds the element with
        /// that span's length. It returns null when the object is neither.
        /// </summary>
        static VisualLineElement ConstructElementFromMatch(
            object helpMarkup, VisualLine visualLine, System.Action<string> onLinkClickedAction)
        {
            HelpLink helpLink = helpMarkup as HelpLink;

            if (helpLink != null)
            {
                return new VisualLineHelpLinkText(
                    visualLine, helpLink.Length, helpLink.Link, onLinkClickedAction);
            }

            HelpFormat format = helpMarkup as HelpFormat;

            if (format != null)
            {
                return new VisualLineHelpFormatText(
                    visualLine, format.Length, format.Type);
            }

            return null;
        }

        readonly System.Action<string> mOnLinkClickedAction;

        readonly System.Collections.Generic.List<HelpLink> mHelpLinks;
        readonly System.Collections.Generic.List<HelpFormat> mHelpFormats;
    }
}
