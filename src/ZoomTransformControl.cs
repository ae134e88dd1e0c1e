/*
 * Scales its content by the shared zoom level through a layout transform, so the scaled size takes
 * part in layout. The scale starts at the current level in the constructor. Once ApplyTemplate
 * finds a TopLevel ancestor, the control adds the zoom key bindings there, watches it for closing
 * and registers as a zoom listener. On close it removes the closing handler and unregisters as a
 * listener.
 */
using System;


using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.VisualTree;


namespace AppUiFramework
{
    public class ZoomTransformControl: LayoutTransformControl, ZoomHandler.IChangedListener
    {
        public ZoomTransformControl() : base()
        {
            mScaleTransform = new ScaleTransform(ZoomHandler.Instance.ZoomLevel, ZoomHandler.Instance.ZoomLevel);
            LayoutTransform = mScaleTransform;
        }

        public void Dispose()
        {
            mEventExceptionsCatcher.UnsetClosedEvent(mTopLevel, TopLevel_Closed);
            ZoomHandler.Instance.UnregisterChangedListener(this);
        }

        public override void ApplyTemplate()
        {
            base.ApplyTemplate();

            // A TopLevel already found means setup is done, and repeating it would add the key
            // bindings again. If none is found yet, a later ApplyTemplate tries again.
            if (mTopLevel != null)
                return;
            
            mTopLevel = this.FindAncestorOfType<TopLevel>();

            if (mTopLevel == null)
                return;
            
            // The zoom keyboard shortcuts are registered in the TopLevel so they
            // are available wherever the focus is inside that TopLevel
            mTopLevel.KeyBindings.AddRange(ZoomHandler.BuildKeyBindings());

            mEventExceptionsCatcher.SetClosedEvent(mTopLevel, TopLevel_Closed);
            ZoomHandler.Instance.RegisterChangedListener(this);
        }
        
        void ZoomHandler.IChangedListener.ZoomLevelChanged(double zoomLevel)
        {
            if (mScaleTransform == null)
                return;
                
            mScaleTransform.ScaleX = zoomLevel;
            mScaleTransform.ScaleY = zoomLevel;
            // Layout rounding is turned on only at the default zoom level.
            UseLayoutRounding = ZoomHandler.Instance.IsDefaultZoomLevel(zoomLevel);
        }
        
        void TopLevel_Closed(object sender, EventArgs e)
        {
            Dispose();
        }
        
        readonly ScaleTransform mScaleTransform;
        TopLevel mTopLevel;
        readonly AppUiFramework.Exceptions.EventExceptionsCatcher mEventExceptionsCatcher =
            new AppUiFramework.Exceptions.EventExceptionsCatcher();
    }
}
