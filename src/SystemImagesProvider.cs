/*
 * Gets a file's system image from the Windows or macOS provider on those platforms. Any other
 * platform uses the Linux provider.
 */
using Avalonia.Media;

using Codice.Utils;

namespace AppUiFramework
{
    internal class SystemImagesProvider
    {
        internal static bool TryGetFileImage(
            string filename,
            out IImage imageSource)
        {
            if (PlatformIdentifier.IsWindows())
                return Native.Windows.WindowsImagesProvider.TryGetFileImage(filename, out imageSource);

            if (PlatformIdentifier.IsMac())
                return Native.MacOS.MacOsImagesProvider.TryGetFileImage(filename, out imageSource);

            return Native.Linux.LinuxImagesProvider.TryGetFileImage(filename, out imageSource);
        }
    }
}
