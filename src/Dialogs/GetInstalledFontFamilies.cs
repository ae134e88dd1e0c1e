using System.Collections.Generic;
using System.Linq;

using Avalonia.Media;

namespace AppUiFramework.Dialogs
{
    public static class GetInstalledFontFamilies
    {
        /// <summary>
        /// The system's font families by name; with monospacedOnly, only those whose glyphs all
        /// have one width.
        /// </summary>
        public static IEnumerable<FontFamily> OrderedByName(bool monospacedOnly)
        {
            return FontManager.Current.SystemFonts
                .Where(family => !monospacedOnly || IsMonospaced(family))
                .OrderBy(family => family.Name)
                .ToList();
        }

        static bool IsMonospaced(FontFamily family)
        {
            return FontManager.Current.TryGetGlyphTypeface(new Typeface(family), out IGlyphTypeface glyphTypeface) &&
                glyphTypeface.Metrics.IsFixedPitch;
        }
    }
}
