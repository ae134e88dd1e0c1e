/*
 * Provides a toggle button that opens a ColorView in a light-dismiss popup to its left and paints
 * its own background with the picked color. A click closes an open popup; otherwise it opens the
 * popup and syncs the picker to the current background. Picker color changes repaint the
 * background and notify an optional IColorChangedListener. Two flags gate that path:
 * mIsOpeningPopup suppresses all handling during the open-time sync, and mIsUpdating lets SetColor
 * repaint without notifying the listener. Handlers are attached through an EventExceptionsCatcher
 * in the constructor and detached again in Dispose.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Media;
using Avalonia.Media.Immutable;

using CodiceApp;

namespace AppUiFramework.Controls
{
    public class ColorPickerButton : ToggleButton
    {
        public Color Color
        {
            // Returns the picker's own color, which may carry an alpha below 255 while the painted
            // background is always opaque.
            get { return mColorPicker.Color; }
        }

        public ColorPickerButton(
            IColorChangedListener colorChangedListener = null,
            IPopupClosedListener popupCloseListener = null)
            : base()
        {
            mColorChangedListener = colorChangedListener;
            mPopupCloseListener = popupCloseListener;

            mPopup = new Popup();
            mPopup.PlacementTarget = this;
            mPopup.Placement = PlacementMode.Left;
            mPopup.IsLightDismissEnabled = true;
            mEventExceptionsCatcher.SetPopupClosedEvent(mPopup, Popup_Closed);

            mColorPicker = ControlBuilder.ColorPickers.CreateColorView();
            mEventExceptionsCatcher.SetPropertyChangedEvent(mColorPicker, ColorPicker_PropertyChanged);

            Border popupUnderlay = new Border();
            popupUnderlay.Child = mColorPicker;
            popupUnderlay.Background = AppUiFramework.Theme.ThemeBrushes.GetBrush(AppUiFramework.Theme.ThemeBrushes.Name.ControlBrush);
            popupUnderlay.BorderBrush = AppUiFramework.Theme.ThemeBrushes.GetBrush(AppUiFramework.Theme.ThemeBrushes.Name.ControlBorderBrush);
            popupUnderlay.BorderThickness = new Thickness(1f);

            mPopup.Child = popupUnderlay;

            // Registers the popup as a logical child of the button, since it is never placed in
            // the button's Content.
            LogicalChildren.Add(mPopup);
            Classes.Add("colorPicker");
        }

        public void SetColor(CodiceApp.ColorRGB color)
        {
            SetColor(color.ToAvaloniaColor());
        }

        public void SetColor(Color color)
        {
            // While this flag is set, the property-changed handler still repaints the background
            // but skips the listener; the finally block clears it even if the assignment throws.
            mIsUpdating = true;

            try
            {
                mColorPicker.Color = color;

            }
            finally
            {
                mIsUpdating = false;
            }
        }

        public CodiceApp.ColorRGB GetColorRGB()
        {
            return mColorPicker.Color.ToColorRGB();
        }

        public void Dispose()
        {
            mEventExceptionsCatcher.UnsetPropertyChangedEvent(mColorPicker, ColorPicker_PropertyChanged);
            mEventExceptionsCatcher.UnsetPopupClosedEvent(mPopup, Popup_Closed);
        }

        void Popup_Closed(object sender, System.EventArgs e)
        {
            if (mPopupCloseListener == null)
                return;

            mPopupCloseListener.OnPopupClosed();
        }

        void ColorPicker_PropertyChanged(object sender, AvaloniaPropertyChangedEventArgs args)
        {
            // Only changes to the Color property matter; every other picker property change is
            // ignored.
            if (!args.Property.Equals(ColorView.ColorProperty))
                return;

            // During the sync in OnClick the change is dropped entirely, so neither the background
            // nor the listener is touched.
            if (mIsOpeningPopup)
                return;

            // Forces alpha to 255; a picked color with alpha 128 still paints an opaque background
            // and reaches the listener as opaque.
            Color color = new Color(255, mColorPicker.Color.R, mColorPicker.Color.G, mColorPicker.Color.B);

            Background = new ImmutableSolidColorBrush(
                color,
                1.0,
                null);

            // Placed after the repaint so that colors set through SetColor still show on the
            // button.
            if (mIsUpdating)
                return;

            if (mColorChangedListener == null)
                return;

            mColorChangedListener.OnColorChanged(color);
        }

        protected override void OnClick()
        {
            // A click while the popup is open closes it instead of reopening it.
            if (mPopup.IsOpen)
            {
                mPopup.Close();
                return;
            }

            try
            {
                mIsOpeningPopup = true;
                mPopup.Open();
                // Syncs the picker to the background, a solid brush: the theme's before a color
                // has been picked.
                mColorPicker.Color = ((ISolidColorBrush)Background).Color;
            }
            finally
            {
                mIsOpeningPopup = false;
            }
        }

        bool mIsUpdating = false;
        bool mIsOpeningPopup = false;
        ColorView mColorPicker;
        Popup mPopup;
        IColorChangedListener mColorChangedListener;
        IPopupClosedListener mPopupCloseListener;
        readonly Exceptions.EventExceptionsCatcher
            mEventExceptionsCatcher = new Exceptions.EventExceptionsCatcher();

        public interface IColorChangedListener
        {
            void OnColorChanged(Color color);
        }

        public interface IPopupClosedListener
        {
            void OnPopupClosed();
        }
    }
}
