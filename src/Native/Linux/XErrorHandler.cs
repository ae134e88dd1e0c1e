/*
 * Callback type for Xlib error handlers, cdecl to match C.
 */
using System;
using System.Runtime.InteropServices;

namespace AppUiFramework.Native.Linux
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int XErrorHandler(IntPtr display, ref XErrorEvent error);
}
