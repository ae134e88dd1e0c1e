/*
 * Looks up CornerRadius resources from the application's resources, using the Name member's text
 * as the key.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

using Codice.LogWrapper;

namespace AppUiFramework.Theme
{
    public static class ThemeCornerRadius
    {
        public enum Name
        {
            ControlCornerRadius,
            ControlCornerRadiusTop,
            ControlCornerRadiusBottom,
            ControlCornerRadiusLeft,
            ControlCornerRadiusRight,
            ControlCornerRadiusTopLeft,
            TextControlCornerRadius,
            TextControlCornerRadiusTopRigthBottomRight,
            TextControlCornerRadiusTopLeftBottomLeft
        }

        /// <summary>
        /// A missing key, or a value of another type, is logged and replaced by a radius of 0 on
        /// every corner, so the control draws with square corners.
        /// </summary>
        public static CornerRadius GetCornerRadius(this Name cornerRadius)
        {
            string cornerRadiusStr = cornerRadius.ToString();
            Application.Current.TryFindResource(cornerRadiusStr, out object objectCornerRadius);

            if (objectCornerRadius is CornerRadius)
                return (CornerRadius)objectCornerRadius;

            mLog.ErrorFormat("Can't load corner radius {0}", cornerRadiusStr);
            return mDefaultCornerRadius;
        }

        static CornerRadius mDefaultCornerRadius = new CornerRadius(0);
        static ILog mLog = LogManager.GetLogger("ThemeCornerRadii");
    }
}
