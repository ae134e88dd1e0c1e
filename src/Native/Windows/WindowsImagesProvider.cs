/*
 * Asks the Windows shell for a file type's small icon and turns it into an Avalonia bitmap by way
 * of a PNG in memory. Any failure is logged and gives false with a null image. The icon handle the
 * shell returns is destroyed in every case.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

using Avalonia.Media;
using Avalonia.Media.Imaging;

using Codice.LogWrapper;

namespace AppUiFramework.Native.Windows
{
    /// <summary>
    /// Gets the shell's small icon for a file type, from the file name alone, and turns it into a
    /// bitmap.
    /// </summary>
    public static class WindowsImagesProvider
    {
        public static bool TryGetFileImage(string fileName, out IImage imageSource)
        {
            // Set first so that every false return leaves the out value null.
            imageSource = null;
            SHFILEINFO fileInfo = new SHFILEINFO();

            try
            {
                // With USEFILEATTRIBUTES the file does not have to exist: the icon comes from the
                // extension.
                IntPtr result = SHGetFileInfo(
                    fileName, FILE_ATTRIBUTE_NORMAL, ref fileInfo,
                    (uint)Marshal.SizeOf(fileInfo),
                    SHGFI_ICON | SHGFI_SMALLICON | SHGFI_USEFILEATTRIBUTES);

                // A zero result or a zero icon handle means the shell gave no icon; the finally
                // block still runs.
                if (result == IntPtr.Zero || fileInfo.hIcon == IntPtr.Zero)
                    return false;

                // Icon.FromHandle does not take ownership of the handle, so disposing it leaves
                // the shell icon to DestroyIcon below.
                using (System.Drawing.Icon icon = System.Drawing.Icon.FromHandle(fileInfo.hIcon))
                using (System.Drawing.Bitmap bitmap = icon.ToBitmap())
                using (MemoryStream stream = new MemoryStream())
                {
                    // PNG keeps the icon's transparency, and rewinding the stream lets Bitmap read
                    // from its start.
                    bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    stream.Position = 0;

                    imageSource = new Bitmap(stream);
                    return true;
                }
            }
            catch (Exception ex)
            {
                mLog.ErrorFormat(
                    "Error loading system icon for path {0}: {1}",
                    fileName,
                    ex.Message);

                return false;
            }
            finally
            {
                if (fileInfo.hIcon != IntPtr.Zero)
                    DestroyIcon(fileInfo.hIcon);
            }
        }

        /// <summary>
        /// Layout and Unicode strings must match the shell's structure, since SHGetFileInfo writes
        /// into it up to the size passed.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        static extern IntPtr SHGetFileInfo(
            string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        static extern bool DestroyIcon(IntPtr hIcon);

        const uint SHGFI_ICON = 0x100;
        const uint SHGFI_SMALLICON = 0x1;
        const uint SHGFI_USEFILEATTRIBUTES = 0x10;
        const uint FILE_ATTRIBUTE_NORMAL = 0x80;

        static readonly ILog mLog = LogManager.GetLogger("WindowsImagesProvider");
    }
}
