/*
 * Looks up a BoxShadows resource whose key is the enum member's name. When the key is missing or
 * holds another type, it logs an error and returns an empty value.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

using Codice.LogWrapper;

namespace AppUiFramework.Theme
{
    public static class ThemeBoxShadows
    {
        public enum Name
        {
            PopupBoxShadow,
            Elevation1dpBoxShadow
        }

        public static BoxShadows GetBoxShadows(Name name)
        {
            string nameStr = name.ToString();
            Application.Current.TryFindResource(nameStr, out object objectBoxShadows);

            if (objectBoxShadows is BoxShadows)
                return (BoxShadows)objectBoxShadows;

            mLog.ErrorFormat("Can't load theme boxShadow {0}", nameStr);
            return Empty;
        }

        /// <summary>
        /// Fallback with no shadows, so a missing resource draws no shadow instead of failing.
        /// </summary>
        static BoxShadows Empty = new BoxShadows();
        static ILog mLog = LogManager.GetLogger("ThemeBoxShadows");
    }
}
