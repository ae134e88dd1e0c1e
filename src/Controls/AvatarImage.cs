/*
 * Draws a round user avatar that shows a loaded Gravatar picture, the user's initial on a colored
 * disc, or a generic head-and-shoulders silhouette, with an optional border and a corner badge on
 * top. Styled properties hold the inputs, and OnPropertyChanged turns changes of name, size and
 * font into cached state: the background brush, the circular clip, the fitted initial text and the
 * picture. Render only reads that cache, so any new input must refresh it there before a redraw.
 * Pictures arrive through an asynchronous callback that drops any result not matching the current
 * name and size.
 */
using System;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Layout;
using Avalonia.Media.Imaging;
using Avalonia.Controls.Primitives;

using PlasticGui;

using Codice.Utils;

using AppUiFramework.Theme;
using AppUiFramework.Treeview;

namespace AppUiFramework.Controls
{
    public class AvatarImage : ControlWithBackground
    {
        public string UserName
        {
            get { return GetValue(UserNameProperty); }
            set { SetValue(UserNameProperty, value); }
        }

        public IBrush BorderBrush
        {
            get { return GetValue(BorderBrushProperty); }
            set { SetValue(BorderBrushProperty, value); }
        }

        public double BorderThickness
        {
            get { return GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        public bool IsAdmin
        {
            get { return GetValue(IsAdminProperty); }
            set { SetValue(IsAdminProperty, value); }
        }

        public bool IsGroup
        {
            get { return GetValue(IsGroupProperty); }
            set { SetValue(IsGroupProperty, value); }
        }

        public PlasticImages.Name OverlayIcon
        {
            get { return GetValue(OverlayIconProperty); }
            set { SetValue(OverlayIconProperty, value); }
        }

        public FontFamily FontFamily
        {
            get { return GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        /// <summary>
        /// When enabled, the tip shows Tooltip and falls back to UserName; when disabled, the tip
        /// is removed, while Tooltip keeps its value for later.
        /// </summary>
        public bool ShowTooltip
        {
            get { return mShowTooltip; }
            set
            {
                mShowTooltip = value;
                ToolTip.SetTip(this, mShowTooltip ? Tooltip ?? UserName : null);
            }
        }

        public object Tooltip
        {
            get { return mTooltip; }
            // The stored value is always kept, but it reaches the visible tip only while
            // ShowTooltip is on.
            set
            {
                mTooltip = value;

                if (mShowTooltip)
                {
                    ToolTip.SetTip(this, value ?? UserName);
                }
            }
        }

        /// <summary>
        /// Private, so it can only be set by the asynchronous load in InvalidateGravatar; it is a
        /// styled property so that it can take part in AffectsRender.
        /// </summary>
        IImage GravatarImageSource 
        {
            get { return GetValue(GravatarImageSourceProperty); }
            set { SetValue(GravatarImageSourceProperty, value); }
        }

        public static readonly StyledProperty<string> UserNameProperty =
            AvaloniaProperty.Register<AvatarImage, string>(nameof(UserName));

        public static readonly StyledProperty<IBrush> BorderBrushProperty =
            AvaloniaProperty.Register<AvatarImage, IBrush>(nameof(BorderBrush), ThemeBrushes.GetBrush(ThemeBrushes.Name.TextDisabledBrush));

        public static readonly StyledProperty<double> BorderThicknessProperty =
            AvaloniaProperty.Register<AvatarImage, double>(nameof(BorderThickness), 0);

        public static readonly StyledProperty<bool> IsAdminProperty =
            AvaloniaProperty.Register<AvatarImage, bool>(nameof(IsAdmin), false);

        public static readonly StyledProperty<bool> IsGroupProperty =
            AvaloniaProperty.Register<AvatarImage, bool>(nameof(IsGroup), false);

        public static readonly StyledProperty<PlasticImages.Name> OverlayIconProperty =
            AvaloniaProperty.Register<AvatarImage, PlasticImages.Name>(
                nameof(OverlayIcon), PlasticImages.Name.None);

        public static readonly StyledProperty<FontFamily> FontFamilyProperty =
            AvaloniaProperty.Register<AvatarImage, FontFamily>(nameof(FontFamily),
                ThemeFontFamilies.GetFontFamily(ThemeFontFamilies.Name.DefaultFontFamily));

        static readonly StyledProperty<IImage> GravatarImageSourceProperty =
            AvaloniaProperty.Register<AvatarImage, IImage>("AvatarImage");

        bool mShowTooltip;
        object mTooltip;

        /// <summary>
        /// Circle inscribed in the bounds, shared by every drawing step as fill shape, clip and
        /// border outline; it is reshaped in place by InvalidateClip.
        /// </summary>
        EllipseGeometry mClip = new EllipseGeometry();
        /// <summary>
        /// Cached initial sized to the current bounds; null when UserName is empty, which makes
        /// Render fall back to the silhouette.
        /// </summary>
        FormattedText mAvatarText;
        Typeface mTypeFace = Typeface.Default;

        /// <summary>
        /// Changes to the listed properties schedule a redraw automatically; UserName and size
        /// changes instead redraw through explicit InvalidateVisual calls in OnPropertyChanged.
        /// </summary>
        static AvatarImage()
        {
            Visual.AffectsRender<AvatarImage>(
                BackgroundProperty,
                GravatarImageSourceProperty,
                BorderThicknessProperty,
                BorderBrushProperty,
                IsAdminProperty,
                IsGroupProperty,
                OverlayIconProperty);
        }

        public AvatarImage()
        {
            // These minimums also gate picture loading, since InvalidateGravatar skips bounds
            // smaller than them.
            MinWidth = 16;
            MinHeight = 16;

            mTypeFace = new Typeface(FontFamily);

            RenderOptions.SetBitmapInterpolationMode(this, BitmapInterpolationMode.MediumQuality);

            InvalidateBackground();
        }

        /// <summary>
        /// Layers paint in a fixed order: the base (picture, else initial, else silhouette), then
        /// the border, then at most one corner icon, where an explicit OverlayIcon takes precedence
        /// over the admin badge.
        /// </summary>
        public override void Render(DrawingContext context)
        {
            // A disabled avatar is drawn whole at half opacity, and the state is popped at the end.
            DrawingContext.PushedState? disabledOpacity =
                IsEnabled ? null : context.PushOpacity(0.5);

            if (GravatarImageSource != null)
            {
                DrawGravatarImage(context, GravatarImageSource);
            }
            else if (mAvatarText != null && !IsGroup)
            {
                DrawTextAvatar(context);
            }
            else
            {
                DrawEmptyAvatar(context, IsGroup);
            }

            DrawBorder(context);

            if (OverlayIcon != PlasticImages.Name.None)
            {
                DrawOverlayIcon(context, OverlayIcon);
            }
            else if (IsAdmin)
            {
                DrawOverlayIcon(context, PlasticImages.Name.IconAvatarAdmin);
            }

            disabledOpacity?.Dispose();
        }

        void DrawOverlayIcon(DrawingContext context, PlasticImages.Name icon)
        {
            IImage iconImage = PlasticImages.GetImage(icon);
            // The badge is 35% of the width and is translated to the bottom-right corner; for a 40
            // by 40 avatar it is 14 wide and drawn at (26, 26).
            double iconSize = Bounds.Width * 0.35;
            Rect rect = new Rect(0, 0, iconSize, iconSize);

            using (DrawingContext.PushedState iconScope = context.PushTransform(
                       Matrix.CreateTranslation(Bounds.Width - iconSize, Bounds.Height - iconSize)))
            {
                context.DrawImage(iconImage, rect);
            }
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            if (change.Property == FontFamilyProperty)
            {
                mTypeFace = new Typeface(change.GetNewValue<FontFamily>());
                InvalidateFormattedText();
            }

            if (change.Property == BoundsProperty)
            {
                Rect oldRect = change.GetOldValue<Rect>();
                Rect newRect = change.GetNewValue<Rect>();

                // Moves without a size change need no work, because every cached shape is relative
                // to the control's own origin.
                if (oldRect.Size != newRect.Size)
                {
                    InvalidateClip();
                    InvalidateFormattedText();
                    InvalidateVisual();
                    // Passing false keeps the current picture on screen while one at the new size
                    // loads.
                    InvalidateGravatar(false);
                }
            }

            if (change.Property == UserNameProperty)
            {
                InvalidateBackground();
                InvalidateFormattedText();
                // A new name clears the old picture at once, so a different user's face is never
                // shown while loading.
                InvalidateGravatar(true);
                ToolTip.SetTip(this, mShowTooltip ? Tooltip ?? UserName : null);

                InvalidateVisual();
            }
        }

        void DrawTextAvatar(DrawingContext context)
        {
            // Centers the text's measured box in the bounds, with the disc filled with the
            // name-based Background beneath it.
            Point position = new Point(
                (Bounds.Width - mAvatarText.Width) / 2,
                (Bounds.Height - mAvatarText.Height) / 2);
            context.DrawGeometry(Background, null, mClip);
            context.DrawText(mAvatarText, position);
        }

        void DrawEmptyAvatar(DrawingContext context, bool isGroup)
        {
            IBrush bkgColor = ThemeBrushes.GetBrush(ThemeBrushes.Name.ControlBorderBrush);

            context.DrawGeometry(bkgColor, null, mClip);

            // Group figures are smaller so that two more can fit beside the central one; for a
            // width of 42 a single user gets a head of 20 and shoulders of about 38.2.
            double headSize = isGroup ? Bounds.Width / 2.9 : Bounds.Width / 2.1;
            double shouldersSize = isGroup ? Bounds.Width / 1.5: Bounds.Width / 1.1;

            EllipseGeometry headGeometry = new EllipseGeometry(new Rect(
                Bounds.Width / 2 - headSize / 2,
                Bounds.Height / 2 - headSize / 1.5,
                headSize,
                headSize));

            EllipseGeometry shouldersGeometry = new EllipseGeometry(new Rect(
                Bounds.Width / 2 - shouldersSize / 2,
                Bounds.Height / 2 - shouldersSize / 2 + headSize,
                shouldersSize,
                shouldersSize));

            // Stroke width scales linearly from 0.5 at width 16 to 3 at width 80, with no
            // clamping, so width 160 gives about 6.1.
            Pen outlinePen = new Pen(Brushes.White, (Bounds.Width).Map(16, 80, 0.5, 3));

            if (isGroup)
                DrawGroupGeometry(context, outlinePen, bkgColor, headSize / 1.5, shouldersSize / 1.5);

            // Shoulders are clipped to the circle so they are cut off at its lower edge; the head
            // is drawn afterwards, unclipped, so its outline lies over the shoulders.
            using (DrawingContext.PushedState scope = context.PushGeometryClip(mClip))
            {
                context.DrawGeometry(bkgColor, outlinePen, shouldersGeometry);
            }

            context.DrawGeometry(bkgColor, outlinePen, headGeometry);
        }

        void DrawGroupGeometry(
            DrawingContext context,
            Pen pen,
            IBrush backgroundBrush,
            double headRadius,
            double shouldersRadius)
        {
            // Despite the parameter names, these values are used as diameters; the two figures are
            // offset left and right of center by half the shoulder size.
            EllipseGeometry headGeometry = new EllipseGeometry(new Rect(
                Bounds.Width / 2 - headRadius / 2 - shouldersRadius / 2,
                Bounds.Height / 2 - headRadius / 1.5,
                headRadius,
                headRadius));

            EllipseGeometry shouldersGeometry = new EllipseGeometry(new Rect(
                Bounds.Width / 2 - shouldersRadius / 2 - shouldersRadius / 2,
                Bounds.Height / 2 - shouldersRadius / 2 + headRadius,
                shouldersRadius,
                shouldersRadius));

            EllipseGeometry headGeometry2 = new EllipseGeometry(new Rect(
                Bounds.Width / 2 - headRadius / 2 + shouldersRadius / 2,
                Bounds.Height / 2 - headRadius / 1.5,
                headRadius,
                headRadius));

            EllipseGeometry shouldersGeometry2 = new EllipseGeometry(new Rect(
                Bounds.Width / 2 - shouldersRadius / 2 + shouldersRadius / 2,
                Bounds.Height / 2 - shouldersRadius / 2 + headRadius,
                shouldersRadius,
                shouldersRadius));

            // Each shoulder is drawn before its head, so the filled head covers the shoulder
            // outline where they meet; shoulders are outline only so the figures behind stay
            // visible.
            using (DrawingContext.PushedState scope = context.PushGeometryClip(mClip))
            {
                context.DrawGeometry(null, pen, shouldersGeometry);
                context.DrawGeometry(backgroundBrush, pen, headGeometry);
                context.DrawGeometry(null, pen, shouldersGeometry2);
                context.DrawGeometry(backgroundBrush, pen, headGeometry2);
            }
        }

        void DrawGravatarImage(DrawingContext context, IImage gravatarImage)
        {
            using (DrawingContext.PushedState scope = context.PushGeometryClip(mClip))
            {
                // The whole source picture is stretched to the bounds regardless of its own size,
                // and then cut to the circle.
                context.DrawImage(
                    gravatarImage,
                    new Rect(0, 0, gravatarImage.Size.Width, gravatarImage.Size.Height),
                    new Rect(0, 0, Bounds.Width, Bounds.Height));
            }
        }

        void DrawBorder(DrawingContext context)
        {
            // The comparison is by reference, so only the Brushes.Transparent instance itself
            // suppresses the stroke.
            if (BorderThickness > 0 && BorderBrush != Brushes.Transparent)
            {
                context.DrawGeometry(
                    null,
                    new Pen(BorderBrush, BorderThickness),
                    mClip);
            }
        }

        void InvalidateBackground()
        {
            // The brush is chosen from the name, so a given name keeps the same color; this also
            // runs from the constructor with the initial UserName.
            Background = ThemeBrushes.GetAvatarBrush(UserName);
        }

        void InvalidateGravatar(bool clearCurrentGravatar)
        {
            if (clearCurrentGravatar)
            {
                GravatarImageSource = null;
            }

            // Only names that validate as email addresses are looked up; other names keep the
            // initial or silhouette.
            if (!EmailAddressValidator.IsValidEmail(UserName))
                return;

            if (Bounds.Width < MinWidth || Bounds.Height < MinHeight)
                return;

            // Requests a square picture of the larger side, which the caller compares against in
            // the callback below.
            double size = Math.Max(Bounds.Size.Width, Bounds.Size.Height);
            AppUiFramework.GravatarImageSource.SetAsync(
                UserName,
                size,
                delegate(IImage source, string loadedEmail, double loadedSize)
                {
                    // Discards stale replies: a load started for an earlier name or size finishing
                    // late must not overwrite the current one.
                    if (!loadedEmail.Equals(UserName) || size != loadedSize)
                        return;

                    // On a resize-only reload a failed load leaves the previous picture in place
                    // instead of blanking it.
                    if (!clearCurrentGravatar && source == null)
                        return;

                    GravatarImageSource = source;
                });
        }

        void InvalidateClip()
        {
            mClip.Center = new Point(Bounds.Width / 2, Bounds.Height / 2);
            // The radius is half a pixel short of the half-size, keeping the circle's edge inside
            // the bounds.
            mClip.RadiusX = Bounds.Width / 2 - 0.5;
            mClip.RadiusY = Bounds.Height / 2 - 0.5;
        }

        void InvalidateFormattedText()
        {
            mAvatarText = CalculateAvatarText();
        }

        FormattedText CalculateAvatarText()
        {
            if (string.IsNullOrEmpty(UserName)) return null;

            // Text must fit the central three-fifths of the bounds; a 50 by 50 avatar gives a 30
            // by 30 box, and only the box's size is used.
            Rect rect =
            new Rect(
                Bounds.Width / 5.0,
                Bounds.Height / 5.0,
                Bounds.Width * 3.0 / 5.0,
                Bounds.Height * 3.0 / 5.0);

            return CalculateTextToFitRectangle(
                GetAvatarInitial.ForUserName(UserName),
                mTypeFace,
                rect);
        }

        /// <summary>
        /// Tries font sizes upward from 6 and returns the last size that fits before the first one
        /// that reaches the box's width or height. If even size 6 does not fit it returns size 6;
        /// if all fit it returns size 71, the largest tried.
        /// </summary>
        static FormattedText CalculateTextToFitRectangle(
            string text,
            Typeface typeface,
            Rect rect)
        {
            FormattedText previous = null;
            FormattedText next = null;

            for (int i = MIN_FONT_SIZE; i < MAX_FONT_SIZE; i++)
            {
                next = new FormattedText(
                    text,
                    System.Globalization.CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    typeface,
                    i,
                    Brushes.White);

                if (next.Width >= rect.Width ||
                    next.Height >= rect.Height)
                {
                    return previous ?? next;
                }

                previous = next;
            }

            return next;
        }

        const int MIN_FONT_SIZE = 6;
        const int MAX_FONT_SIZE = 72;
    }

    static class DoubleExtensions
    {
        /// <summary>
        /// Linear remap of value from the source range to the target range, not clamped, so inputs
        /// outside the source range land outside the target range; equal source bounds divide by
        /// zero.
        /// </summary>
        internal static double Map(
            this double value, double fromSource, double toSource, double fromTarget, double toTarget)
        {
            return ((value - fromSource) / (toSource - fromSource) * (toTarget - fromTarget)) + fromTarget;
        }
    }
}
