/*
 * Looks up the desktop theme's icon for a file or folder on Linux through GTK, GIO and GLib calls,
 * and loads it as an Avalonia bitmap. The public entry runs the work on the GLib thread and waits
 * for it. The lookup guesses a content type from the name, asks the icon theme for a matching icon
 * file and loads that file from disk. Native strings and objects are allocated and released by
 * hand around each call, and errors are logged and become a null image and a false result.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.InteropServices;

using Avalonia;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.X11.Interop;

using Codice.LogWrapper;

namespace AppUiFramework.Native.Linux
{
    public static class LinuxImagesProvider
    {
        /// <summary>
        /// Values passed as GTK icon lookup flags; only UseBuiltin is used here.
        /// </summary>
        [Flags]
        private enum IconLookupFlags
        {
            NoSvg = 1,
            ForceSvg = 2,
            UseBuiltin = 4,
            GenericFallback = 8,
        }

        const string LibGtk = "libgtk-3.so.0";
        const string LibGlib = "libglib-2.0.so.0";
        const string LibGObject = "libgobject-2.0.so.0";
        const string LibGio = "libgio-2.0.so.0";

        private const string DIRECTORY_ICON_NAME = "folder";

        static ILog mLog;

        /// <summary>
        /// Runs once before the class is first used, creating the logger and installing the
        /// process-wide X11 error handler.
        /// </summary>
        static LinuxImagesProvider()
        {
            mLog = LogManager.GetLogger("LinuxImagesProvider");

            X11Error.InstallErrorHandler();
        }

        public static bool TryGetFileImage(string fileName, out IImage imageSource)
        {
            // Defaults to a non-directory icon of 16 pixels.
            return TryGetFileImage(fileName, false, 16, out imageSource);
        }

        public static bool TryGetFileImage(string fileName,
            bool isDirectory, int size, out IImage image)
        {
            // GTK calls must run on the GLib thread, so the lookup is posted there and this thread
            // blocks until it finishes. When GTK cannot start, there is no image.
            try
            {
                Task<IImage> task = GtkInteropHelper.RunOnGlibThread<IImage>(() =>
                {
                    return LoadImage(fileName, isDirectory, size);
                });
                task.Wait();
                image = task.Result;
            }
            catch (Exception ex)
            {
                mLog.ErrorFormat("Can't start GTK to load the icon of {0}: {1}", fileName, ex.Message);
                image = null;
            }
            return image != null;
        }

        private static IImage LoadImage(string fileName, bool isDirectory, int size)
        {
            try
            {
                IntPtr iconTheme = gtk_icon_theme_get_default();

                IntPtr gicon = isDirectory
                    ? GetFolderIcon(iconTheme)
                    : GetFileIcon(fileName, iconTheme);
                IconLookupFlags flags = IconLookupFlags.UseBuiltin;
                IntPtr iconInfo = gtk_icon_theme_lookup_by_gicon(
                    iconTheme, gicon, size, (int)flags);

                // The gicon reference is not needed after the lookup, so it is released right
                // away, whether or not an icon was found.
                g_object_unref(gicon);

                if (iconInfo == IntPtr.Zero)
                {
                    return null;
                }

                // The filename string belongs to iconInfo, so it is copied into a managed string
                // before iconInfo is released.
                IntPtr filenameHandle = gtk_icon_info_get_filename(iconInfo);
                string filename = Utf8PtrToString(filenameHandle);

                g_object_unref(iconInfo);

                // The icon is loaded from the file path the theme returned, not from pixel data in
                // memory.
                return new Bitmap(filename);
            }
            catch (Exception ex)
            {
                mLog.ErrorFormat(
                    "Error loading system icon for path {0}: {1}",
                    fileName,
                    ex.Message);

                mLog.DebugFormat(
                    "Stacktrace: {0}",
                    ex.StackTrace);

                return null;
            }
        }

        private static IntPtr GetFileIcon(string fileName, IntPtr iconTheme)
        {
            IntPtr path = StringToPtrGStrdup(fileName);

            // The type is guessed from the name alone, since no file data is passed (null buffer,
            // size 0), so the file need not exist; the uncertainty flag is discarded.
            IntPtr mime = g_content_type_guess(path, IntPtr.Zero, 0, out IntPtr uncertain);
            IntPtr gicon = g_content_type_get_icon(mime);

            // Both native strings are freed here; the returned gicon is a new reference that
            // LoadImage releases.
            g_free(path);
            g_free(mime);

            return gicon;
        }

        private static IntPtr GetFolderIcon(IntPtr iconTheme)
        {
            // Hands the fixed name to GIO as the content type.
            IntPtr mime = StringToPtrGStrdup(DIRECTORY_ICON_NAME);
            IntPtr gicon = g_content_type_get_icon(mime);

            g_free(mime);

            return gicon;
        }

        /// <summary>
        /// Copies the string as UTF-8 into g_malloc memory with a trailing zero, so GLib can read
        /// it and g_free can release it. For "abc", 3 bytes are copied into a 4-byte buffer. A null
        /// string gives IntPtr.Zero.
        /// </summary>
        private static IntPtr StringToPtrGStrdup(String str)
        {
            if (str == null) return IntPtr.Zero;

            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
            IntPtr buffer = g_malloc((UIntPtr)(bytes.Length + 1));

            Marshal.Copy(bytes, 0, buffer, bytes.Length);
            Marshal.WriteByte(buffer, bytes.Length, 0);

            return buffer;
        }

        private static string Utf8PtrToString(IntPtr ptr)
        {
            if (ptr == IntPtr.Zero)
                return null;

            // Strlen counts bytes up to the terminator, so the length is in UTF-8 bytes, not
            // characters.
            int len = (int)Strlen(ptr);
            byte[] buffer = new byte[len];

            Marshal.Copy(ptr, buffer, 0, len);

            return System.Text.Encoding.UTF8.GetString(buffer);
        }

        [DllImport(LibGtk)]
        private static extern IntPtr gtk_icon_theme_get_default();

        [DllImport(LibGtk)]
        private static extern IntPtr gtk_icon_theme_lookup_by_gicon(
            IntPtr raw, IntPtr gIcon, int size, int flags);

        [DllImport(LibGtk)]
        private static extern IntPtr gtk_icon_info_get_filename(IntPtr raw);

        [DllImport(LibGio)]
        private static extern IntPtr g_content_type_guess(IntPtr filename,
            IntPtr data, uint dataSize, out IntPtr resultUncertain);

        [DllImport(LibGio)]
        private static extern IntPtr g_content_type_get_icon(IntPtr mimeType);

        [DllImport(LibGlib)]
        private static extern IntPtr g_malloc(UIntPtr size);

        [DllImport(LibGlib)]
        private static extern void g_free(IntPtr mem);

        [DllImport(LibGObject)]
        private static extern void g_object_unref(IntPtr mem);

        /// <summary>
        /// Walks the bytes until the first zero and returns how many came before it; for the bytes
        /// 'a', 'b', 0 it returns 2.
        /// </summary>
        unsafe private static ulong Strlen(IntPtr s)
        {
            ulong length = 0;

            byte* chr = (byte*)s;

            while (*chr != 0)
            {
                chr++;
                length++;
            }

            return length;
        }
    }
}
