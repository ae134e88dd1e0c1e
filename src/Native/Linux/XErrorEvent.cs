/*
 * Mirrors the error event that Xlib hands an error handler, field by field in C order.
 */
using System;
using System.Runtime.InteropServices;

namespace AppUiFramework.Native.Linux
{
    /// <summary>
    /// Xlib's XErrorEvent.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct XErrorEvent
    {
        public int type;
        public IntPtr display;
        /// <summary>
        /// resourceid and serial are unsigned long in Xlib, so IntPtr gives them that width.
        /// </summary>
        public IntPtr resourceid;
        public IntPtr serial;
        public byte error_code;
        public byte request_code;
        public byte minor_code;
    }
}
