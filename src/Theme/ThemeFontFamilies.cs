using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

using Codice.LogWrapper;

namespace AppUiFramework.Theme
{
    public static class ThemeFontFamilies
    {
        public enum Name
        {
            DefaultFontFamily,
            DefaultMonospaceFontFamily
        }

        /// <summary>
        /// Looks up the resource whose key equals the enum name. When it is missing, the error is
        /// logged and the result is the platform's default family.
        /// </summary>
        public static FontFamily GetFontFamily(Name fontFamily)
        {
            string fontFamilyStr = fontFamily.ToString();
            Application.Current.TryFindResource(fontFamilyStr, out object objectFontFamily);

            if (objectFontFamily is FontFamily)
                return (FontFamily)objectFontFamily;

            mLog.ErrorFormat("Can't load font family {0}", fontFamilyStr);
            return FontFamily.Default;
        }

        static ILog mLog = LogManager.GetLogger("ThemeFontFamilies");
    }
}
