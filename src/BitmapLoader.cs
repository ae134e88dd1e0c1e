/*
 * Creates an Avalonia bitmap by loading the image file at the given path.
 */
using Avalonia.Media.Imaging;

namespace AppUiFramework
{
    internal static class BitmapLoader
    {
        internal static Bitmap Create(string path)
        {
            return new Bitmap(path);
        }
    }
}
