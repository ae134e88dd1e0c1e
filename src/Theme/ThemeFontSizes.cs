using Avalonia;
using Avalonia.Controls;

using Codice.LogWrapper;

namespace AppUiFramework.Theme
{
    public static class ThemeFontSizes
    {
        public enum Name
        {
            H5FontSize,
            BodyFontSize,
            BodySmallerFontSize
        }

        /// <summary>
        /// Looks up the resource whose key equals the enum name. When it is missing, the error is
        /// logged and the result is the default font size.
        /// </summary>
        public static double GetFontSize(Name fontSize)
        {
            string fontSizeStr = fontSize.ToString();
            Application.Current.TryFindResource(fontSizeStr, out object objectFontSize);

            if (objectFontSize is double)
                return (double)objectFontSize;

            mLog.ErrorFormat("Can't load font size {0}", fontSizeStr);
            return DEFAULT_FONT_SIZE;
        }

        const double DEFAULT_FONT_SIZE = 12;
        static ILog mLog = LogManager.GetLogger("ThemeFontSizes");
    }
}
