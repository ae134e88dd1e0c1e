/*
 * Loads SVG icons and overlays, recolors them by rewriting a marker color in the SVG text, and
 * caches the resulting SvgImage objects by name. One cache serves the default icon brush and one
 * more serves each extra theme brush. On a theme change, UpdateLoadedImages swaps each cached
 * image's Source in place, so controls already holding those images show the new colors without
 * receiving new objects. Images requested with an explicit Color are built fresh on every call and
 * are never refreshed. Load failures are logged and fall back to an empty SVG that draws nothing.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Avalonia.Media;
using Avalonia.Svg.Skia;
using Svg.Model;

using AppUiFramework.Theme;
using Codice.LogWrapper;

namespace AppUiFramework
{
    public static class LoadedImages
    {
        /// <summary>
        /// Maps each theme brush requested through the brush overload to its own name-to-image
        /// cache, created the first time that brush is asked for.
        /// </summary>
        static Dictionary<ThemeBrushes.Name, Dictionary<string, SvgImage>>
            mCustomColorLoadedImages = new Dictionary<ThemeBrushes.Name, Dictionary<string, SvgImage>>();


        public static IImage GetImage(string image)
        {
            return GetImage(image, mLoadedImages, ThemeBrushes.Name.IconPrimaryBrush);
        }

        static SvgImage mEmptyImage;

        /// <summary>
        /// Created on the first call and shared afterwards. Its Source is the empty SVG from
        /// SvgLoader.
        /// </summary>
        public static IImage GetEmptyImage()
        {
            if (mEmptyImage == null)
                mEmptyImage = new SvgImage()
                {
                    Source = SvgLoader.GetEmptyImage()
                };
            
            return mEmptyImage;
        }

        /// <summary>
        /// Images for a given brush are cached apart from the default ones, so the same name in two
        /// colors gives two instances.
        /// </summary>
        public static IImage GetImage(
            string image,
            ThemeBrushes.Name colorName)
        {
            if (!mCustomColorLoadedImages.TryGetValue(colorName, out Dictionary<string, SvgImage> colorImages))
            {
                colorImages = new Dictionary<string, SvgImage>();

                mCustomColorLoadedImages.Add(colorName, colorImages);
            }

            return GetImage(image, colorImages, colorName);
        }

        /// <summary>
        /// Not cached and not updated on a theme change; each call reads the file again.
        /// </summary>
        public static IImage GetImage(string image, Avalonia.Media.Color color)
        {
            return SvgLoader.Create(GetIconPath(image), color);
        }

        /// <summary>
        /// Overlays always use the default icon brush and are not reloaded by UpdateLoadedImages.
        /// </summary>
        internal static IImage GetOverlay(string image)
        {
            if (mLoadedOverlays.TryGetValue(image, out SvgImage img))
                return img;

            SvgImage result = SvgLoader.Create(GetDecoratorPath(image), ThemeBrushes.Name.IconPrimaryBrush);

            mLoadedOverlays.Add(image, result);
            return result;
        }

        static IImage GetImage(
            string image,
            Dictionary<string, SvgImage> images,
            ThemeBrushes.Name defaultColorName)
        {
            if (images.TryGetValue(image, out SvgImage img))
                return img;

            SvgImage result = SvgLoader.Create(GetIconPath(image), defaultColorName);

            images.Add(image, result);

            return result;
        }

        /// <summary>
        /// Refreshes only the default and per-brush caches, reading each brush's current color
        /// again from ThemeBrushes.
        /// </summary>
        internal static void UpdateLoadedImages()
        {
            ReloadImages(mLoadedImages, ThemeBrushes.Name.IconPrimaryBrush);

            foreach (ThemeBrushes.Name colorName in mCustomColorLoadedImages.Keys)
            {
                ReloadImages(
                    mCustomColorLoadedImages[colorName],
                    colorName);
            }
        }

        static void ReloadImages(
            Dictionary<string, SvgImage> images,
            ThemeBrushes.Name colorName)
        {
            // Only Source is reassigned, so the dictionary itself is not modified while it is
            // being enumerated.
            foreach (string image in images.Keys)
            {
                images[image].Source = SvgLoader.CreateImageSource(
                    GetIconPath(image), colorName);
            }
        }

        static string GetIconPath(string image)
        {
            // The cache key keeps the caller's casing, while the file name is lower-cased with the
            // invariant culture.
            return ResourceLoader.GetIconPath(image.ToLowerInvariant() + ".svg");
        }

        static string GetDecoratorPath(string image)
        {
            return ResourceLoader.GetDecoratorPath(image.ToLowerInvariant() + ".svg");
        }

        static Dictionary<string, SvgImage> mLoadedImages =
            new Dictionary<string, SvgImage>();

        static Dictionary<string, SvgImage> mLoadedOverlays =
            new Dictionary<string, SvgImage>();

        static class SvgLoader
        {
            internal static SvgImage Create(string path, ThemeBrushes.Name colorName)
            {
                SvgImage result = new SvgImage();
                result.Source = CreateImageSource(path, colorName);

                return result;
            }

            internal static SvgImage Create(string path, Avalonia.Media.Color color)
            {
                SvgImage result = new SvgImage();
                // Avalonia prints a Color as #AARRGGBB, and opaque colors are shortened to #RRGGBB
                // before substitution.
                result.Source = CreateImageSourceFromColorString(
                    path, RemoveAlpha(color.ToString()));

                return result;
            }

            internal static SvgSource CreateImageSource(string path, ThemeBrushes.Name colorName)
            {
                return CreateImageSourceFromColorString(path, GetIconForegroundColor(colorName));
            }

            static SvgSource CreateImageSourceFromColorString(string path, string color)
            {
                try
                {
                    using Stream svgStream = BuildSvgStream(path, color);
                    // On any exception the error is logged and the empty source is returned, so
                    // callers always get a non-null Source.
                    return SvgSource.LoadFromStream(svgStream);
                }
                catch (System.Exception ex)
                {
                    mLog.ErrorFormat("Error loading icon {0}", path);
                    mLog.DebugFormat(ex.StackTrace);
                }

                return GetEmptyImage();
            }

            static Stream BuildSvgStream(string path, string color)
            {
                // Every occurrence of #FF00FF in the SVG text becomes the requested color, and
                // #00FFFF is rewritten to its eight-digit form. Replace is case-sensitive, so
                // lower-case spellings are left as they are.
                string svgContent = File.ReadAllText(path)
                    .Replace("#FF00FF", color)
                    .Replace("#00FFFF", "#00FFFFFF");
                return BuildStreamFromString(svgContent);
            }

            static string GetIconForegroundColor(ThemeBrushes.Name colorName)
            {
                return RemoveAlpha(ThemeBrushes.GetBrushColor(colorName).ToString());
            }

            static string RemoveAlpha(string hexColor)
            {
                // Only nine-character strings starting with #ff, in any case, are shortened:
                // #FF336699 becomes #336699. Strings like #80336699, or a six-digit string, are
                // returned unchanged.
                if (hexColor.Length != 9 || !hexColor.ToLowerInvariant().StartsWith("#ff"))
                    return hexColor;

                Span<char> result = stackalloc char[7];
                result[0] = '#';
                result[1] = hexColor[3];
                result[2] = hexColor[4];
                result[3] = hexColor[5];
                result[4] = hexColor[6];
                result[5] = hexColor[7];
                result[6] = hexColor[8];

                return result.ToString();
            }

            /// <summary>
            /// The writer is left undisposed, since disposing a StreamWriter closes the stream
            /// beneath it. The position is reset so the loader reads from the start.
            /// </summary>
            static Stream BuildStreamFromString(string s)
            {
                MemoryStream stream = new MemoryStream();
                StreamWriter writer = new StreamWriter(stream);
                writer.Write(s);
                writer.Flush();
                stream.Position = 0;
                return stream;
            }

            static SvgSource mEmptyImage = null;

            /// <summary>
            /// Parsed once from a bare svg element and reused for every fallback.
            /// </summary>
            internal static SvgSource GetEmptyImage()
            {
                if (mEmptyImage == null)
                {
                    string emptySvgImage = "<svg></svg>";

                    using (Stream stream = BuildStreamFromString(emptySvgImage))
                    {
                        mEmptyImage = SvgSource.LoadFromStream(stream);
                    }
                }

                return mEmptyImage;
            }

            static ILog mLog = LogManager.GetLogger("SvgLoader");
        }
    }
}
