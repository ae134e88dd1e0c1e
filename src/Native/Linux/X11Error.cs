/*
 * Installs an X11 error handler that ignores every error by returning 0. The delegate is kept in a
 * static field so it is not collected while native code holds a pointer to it.
 */
using System;
using System.Runtime.InteropServices;

namespace AppUiFramework.Native.Linux
{
    class X11Error
    {
        public static void InstallErrorHandler()
        {
            XSetErrorHandler(mErrorHandlerDelegate);
        }

        private static readonly XErrorHandler mErrorHandlerDelegate = Handler;

        private const string LibX11 = "libX11.so.6";

        [DllImport(LibX11)]
        private static extern IntPtr XSetErrorHandler(XErrorHandler error_handler);

        static int Handler(IntPtr display, ref XErrorEvent error)
        {
            return 0;
        }
    }
}
