/*
 * Loads PNG bitmaps for icons and overlays through BitmapLoader and caches each one by the name
 * passed in, so repeat requests return the same Bitmap instance. Icons and overlays use separate
 * caches and are resolved through different ResourceLoader paths.
 */
using System.Collections.Generic;
using System.IO;

using Codice.LogWrapper;
using Avalonia.Media.Imaging;

namespace AppUiFramework
{
    internal static class LoadedBitmaps
    {
        internal static Bitmap GetBitmap(string image)
        {
            if (mLoadedImages.TryGetValue(image, out Bitmap img))
                return img;

            Bitmap result = BitmapLoader.Create(GetIconPath(image));

            mLoadedImages.Add(image, result);

            return result;
        }

        internal static Bitmap GetOverlay(string image)
        {
            if (mLoadedOverlays.TryGetValue(image, out Bitmap img))
                return img;

            Bitmap result = BitmapLoader.Create(GetDecoratorPath(image));

            mLoadedOverlays.Add(image, result);

            return result;
        }

        static string GetIconPath(string image)
        {
            // The file name is lower-cased and given a .png suffix, but the cache key keeps the
            // caller's casing. Names that differ only in case therefore load the same file into
            // separate entries.
            return ResourceLoader.GetIconPath(image.ToLower() + ".png");
        }

        static string GetDecoratorPath(string image)
        {
            return ResourceLoader.GetDecoratorPath(image.ToLower() + ".png");
        }

        static Dictionary<string, Bitmap> mLoadedImages =
            new Dictionary<string, Bitmap>();

        static Dictionary<string, Bitmap> mLoadedOverlays =
            new Dictionary<string, Bitmap>();
    }
}
