/*
 * A window whose set width and height are scaled by the shared zoom level. The new Width and
 * Height keep the unzoomed value, and user resizes update it from the client size. On each zoom
 * change the kept values are applied again through the same scaling. The window registers with
 * ZoomHandler.Instance on construction and unregisters when closed. Nothing is stored at
 * construction, so the immediate callback from registering changes nothing.
 */
using System;
using System.Runtime.CompilerServices;
using Avalonia.Controls;

namespace AppUiFramework
{
    public class PlasticWindowBase : Window, ZoomHandler.IChangedListener
    {
        public enum ZoomResizeBehaviour
        {
            Auto,
            ResizeWithZoom,
            DontResize
        }

        /// <summary>
        /// This hides Window.Width, so only callers typed as PlasticWindowBase reach it. The getter
        /// returns the kept unzoomed value, or the actual width when none was set.
        /// </summary>
        public new double Width
        {
            get => mUserSetWidth ?? base.Width;
            set {
                mUserSetWidth = value;
                SetBaseWidth(value);
            }
        }

        public new double Height
        {
            get => mUserSetHeight ?? base.Height;
            set {
                mUserSetHeight = value;
                SetBaseHeight(value);
            }
        }

        public PlasticWindowBase(ZoomResizeBehaviour zoomResizeBehaviour = ZoomResizeBehaviour.Auto)
        {
            mZoomResizeBehaviour = zoomResizeBehaviour;
            ZoomHandler.Instance.RegisterChangedListener(this);
            
            // On macOS the window requests a transparent background.
            if (OperatingSystem.IsMacOS())
                TransparencyLevelHint = new WindowTransparencyLevel[]{ WindowTransparencyLevel.Transparent };
        }

        void ZoomHandler.IChangedListener.ZoomLevelChanged(double zoomLevel)
        {
            if (!AllowZoomResize())
                return;

            if (mUserSetWidth.HasValue)
                SetBaseWidth(mUserSetWidth.Value);

            if (mUserSetHeight.HasValue)
                SetBaseHeight(mUserSetHeight.Value);

            // Layout is refreshed only when a size was applied.
            if (mUserSetHeight.HasValue || mUserSetWidth.HasValue) 
                UpdateLayout();
        }
        
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            ZoomHandler.Instance.UnregisterChangedListener(this);
        }

        void SetBaseWidth(double value)
        {
            // For example, with zoom resizing allowed, 800 at zoom 1.25 becomes 1000; otherwise
            // the value is used as is.
            if (AllowZoomResize())
                base.Width = Math.Round(value * ZoomHandler.Instance.ZoomLevel);
            else
                base.Width = value;
        }

        void SetBaseHeight(double value)
        {
            if (AllowZoomResize())
                base.Height = Math.Round(value * ZoomHandler.Instance.ZoomLevel);
            else
                base.Height = value;
        }

        protected override void OnResized(WindowResizedEventArgs e)
        {
            base.OnResized(e);

            // Only resizes done by the user are recorded, so resizes made through SetBaseWidth or
            // SetBaseHeight don't replace the kept unzoomed sizes with zoomed ones.
            if (e.Reason != WindowResizeReason.User)
                return;

            // A window that resizes with zoom divides by the zoom so the stored size stays
            // unzoomed, e.g. 1000 at zoom 1.25 is stored as 800; any other stores the size as is.
            mUserSetWidth = e.ClientSize.Width / (AllowZoomResize() ? ZoomHandler.Instance.ZoomLevel : 1);
            mUserSetHeight = e.ClientSize.Height / (AllowZoomResize() ? ZoomHandler.Instance.ZoomLevel : 1);
        }
        
        bool AllowZoomResize()
        {
            // Auto follows the zoom only for windows the user cannot resize, so resizable windows
            // keep the size they were given or dragged to.
            switch (mZoomResizeBehaviour)
            {
                case ZoomResizeBehaviour.ResizeWithZoom:
                    return true;
                case ZoomResizeBehaviour.DontResize:
                    return false;
                default:
                    return !CanResize;
            }
        }

        double? mUserSetWidth;
        double? mUserSetHeight;
        readonly ZoomResizeBehaviour mZoomResizeBehaviour;
    }
}
