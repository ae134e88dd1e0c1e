/*
 * Gets the system icon for a path on macOS and turns it into an Avalonia bitmap by calling
 * Objective-C, Core Foundation and Core Graphics directly. TryGetFileImage asks NSWorkspace for
 * the icon of the existing file, or else of its extension. It then picks the representation best
 * suited to the requested size and builds an NSBitmapImageRep from it. 32-bit pixel data goes to a
 * Bitmap as is, while 64-bit data is first redrawn into an 8-bit-per-channel buffer. Native
 * objects are released in finally blocks, and any exception is logged and yields false.
 */
using System;
using System.Runtime.InteropServices;

using Avalonia;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Media.Imaging;

using Codice.LogWrapper;

namespace AppUiFramework.Native.MacOS
{
    public static class MacOsImagesProvider
    {
        /// <summary>
        /// Defaults to a 16 by 16 icon.
        /// </summary>
        public static bool TryGetFileImage(
            string fileName,
            out IImage imageSource)
        {
            return TryGetFileImage(fileName, 16, 16, out imageSource);
        }

        public static bool TryGetFileImage(
            string fileName,
            int targetWidth,
            int targetHeight,
            out IImage imageSource)
        {
            imageSource = null;
            IntPtr imageRep = IntPtr.Zero;

            try
            {
                // Negative sizes fail at once; zero is not rejected here.
                if (targetWidth < 0 || targetHeight < 0)
                    return false;

                var workspaceClass = objc_getClass("NSWorkspace");

                // The shared NSWorkspace instance supplies the icons; messages are sent through
                // typed objc_msgSend imports.
                var sharedWorkspace = objc_msgSend_retIntPtr(
                    workspaceClass,
                    GetSelectorHandle("sharedWorkspace"));

                var iconImage = GetFileOrExtensionImage(
                    fileName,
                    sharedWorkspace);

                var cgSize = new CGRect
                {
                    X = new NFloat(0),
                    Y = new NFloat(0),
                    Width = new NFloat(targetWidth),
                    Height = new NFloat(targetHeight)
                };

                // Asks the icon for the representation best suited to a rectangle of the requested
                // size, with no context or hints.
                var imageType = objc_msgSend_retIntPtr_CGRect_IntPtr_IntPtr(
                    iconImage,
                    GetSelectorHandle("bestRepresentationForRect:context:hints:"),
                    cgSize,
                    IntPtr.Zero,
                    IntPtr.Zero);

                // The proposed rect is passed as a pointer through the out overload because the
                // method may change it; cgSize is overwritten and not used afterwards.
                var cgImage = objc_msgSend_retIntPtr_outCGRect_IntPtr_IntPtr(
                    imageType,
                    GetSelectorHandle("CGImageForProposedRect:context:hints:"),
                    out cgSize,
                    IntPtr.Zero,
                    IntPtr.Zero);

                var imageRepClass = objc_getClass("NSBitmapImageRep");

                // alloc followed by initWithCGImage: gives an owned image rep, which the finally
                // block releases. imageRep is reassigned to the init result because that is the
                // object to use from here on.
                imageRep = objc_msgSend_retIntPtr(
                    imageRepClass,
                    GetSelectorHandle("alloc"));

                imageRep = objc_msgSend_retIntPtr_IntPtr(
                    imageRep,
                    GetSelectorHandle("initWithCGImage:"),
                    cgImage);

                // Integer results such as bitsPerPixel come back through the IntPtr-returning
                // overload and are cast to int.
                int bitsPerPixel = (int)objc_msgSend_retIntPtr(
                    imageRep,
                    GetSelectorHandle("bitsPerPixel"));

                // Only 32 and 64 bits per pixel are handled; anything else returns false with no
                // image.
                if (bitsPerPixel != 32
                    && bitsPerPixel != 64)
                    return false;

                IntPtr data = objc_msgSend_retIntPtr(
                    imageRep,
                    GetSelectorHandle("bitmapData"));

                int rows = (int)objc_msgSend_retIntPtr(
                    imageRep,
                    GetSelectorHandle("pixelsHigh"));

                int cols = (int)objc_msgSend_retIntPtr(
                    imageRep,
                    GetSelectorHandle("pixelsWide"));

                int stride = (int)objc_msgSend_retIntPtr(
                    imageRep,
                    GetSelectorHandle("bytesPerRow"));

                // At 32 bits per pixel, a Bitmap is built from the rep's bitmapData with its row
                // stride, as premultiplied RGBA at 96 DPI.
                if (bitsPerPixel == 32)
                {
                    imageSource = new Bitmap(
                        PixelFormats.Rgba8888,
                        AlphaFormat.Premul,
                        data,
                        new PixelSize(cols, rows),
                        new Vector(96, 96),
                        stride);

                    return true;
                }

                // At 64 bits per pixel, the CGImage is redrawn into an 8-bit RGBA buffer that
                // reuses the rep's stride.
                imageSource = Convert64BppImageToRgba8888Bitmap(
                    cgImage,
                    cols,
                    rows,
                    stride);

                return true;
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

                return false;
            }
            finally
            {
                // Runs on every exit, including the early false returns, and releases the rep only
                // when alloc got that far.
                if (imageRep != IntPtr.Zero)
                    objc_msgSend_retIntPtr(
                        imageRep,
                        GetSelectorHandle("release"));
            }
        }

        /// <summary>
        /// The buffer holds height times stride bytes, where stride is the 64-bit rep's
        /// bytesPerRow, at least twice the four bytes per pixel an 8-bit RGBA row needs. For a
        /// 16-pixel-wide icon with stride 128, each row uses 64 bytes and leaves the rest as
        /// padding, and 16 rows make 2048 bytes.
        /// </summary>
        static unsafe IImage Convert64BppImageToRgba8888Bitmap(
            IntPtr cgImage,
            int width,
            int height,
            int stride)
        {
            byte[] pixelBuffer = new byte[height * stride];

            RenderCoreGraphicsImage(cgImage, width, height, stride, pixelBuffer);

            // The managed buffer is pinned only for the duration of the Bitmap constructor call.
            fixed (byte* data = pixelBuffer)
            {
                return new Bitmap(
                    PixelFormats.Rgba8888,
                    AlphaFormat.Premul, // My 64bit bitmap buffer content seems premultiplied
                    (IntPtr)data,
                    new PixelSize(width, height),
                    new Vector(96, 96),
                    stride);
            }
        }

        /// <summary>
        /// Draws cgImage into pixelBuffer through a Core Graphics bitmap context with 8 bits per
        /// component, the given stride and a device RGB color space. The context writes straight
        /// into the pinned managed array.
        /// </summary>
        static unsafe void RenderCoreGraphicsImage(
            IntPtr cgImage,
            int width,
            int height,
            int stride,
            byte[] pixelBuffer)
        {
            uint alphaInfo = 1; // Actually Premultiplied Last
            uint byteOrder = 16384;
            // The two values are combined with a bitwise OR into the bitmapInfo argument, giving
            // 16385.
            var bitmapFlags = alphaInfo | byteOrder;

            IntPtr colorSpace = IntPtr.Zero;
            IntPtr ctx = IntPtr.Zero;
            try
            {
                fixed (byte* pixelBufferRef = pixelBuffer)
                {
                    colorSpace = CGColorSpaceCreateDeviceRGB();
                    ctx = CGBitmapContextCreate(
                        (IntPtr)pixelBufferRef,
                        width,
                        height,
                        8,
                        stride,
                        colorSpace,
                        bitmapFlags);

                    // If no context can be created, the buffer stays all zeros, and the caller
                    // still builds a bitmap from it.
                    if (ctx == IntPtr.Zero)
                        return;

                    var cgSize = new CGRect
                    {
                        X = new NFloat(0),
                        Y = new NFloat(0),
                        Width = new NFloat(width),
                        Height = new NFloat(height)
                    };

                    CGContextDrawImage(
                        ctx,
                        cgSize,
                        cgImage);
                }
            }
            finally
            {
                // The context and the color space are released here, so they are freed even when
                // creation or drawing throws.
                if (ctx != IntPtr.Zero)
                    CGContextRelease(ctx);

                if (colorSpace != IntPtr.Zero)
                    CGColorSpaceRelease(colorSpace);
            }
        }

        static IntPtr GetFileOrExtensionImage(
            string fileName,
            IntPtr sharedWorkspace)
        {
            // Existing files and directories get their own icon; any other path falls back to the
            // icon for its extension.
            if (System.IO.File.Exists(fileName) ||
                System.IO.Directory.Exists(fileName))
                return GetFileImage(fileName, sharedWorkspace);

            // GetExtension keeps the dot, so "notes.txt" gives ".txt", and a name without an
            // extension gives an empty string.
            string ext = System.IO.Path.GetExtension(fileName);

            return GetFileExtensionImage(ext, sharedWorkspace);
        }

        static IntPtr GetFileImage(
            string fileName,
            IntPtr sharedWorkspace)
        {
            IntPtr path = CreateCFString(fileName);
            IntPtr result = objc_msgSend_retIntPtr_IntPtr(
                sharedWorkspace, GetSelectorHandle("iconForFile:"), path);

            // The CFString was created here, so it is released as soon as the call returns.
            CFRelease(path);

            return result;
        }

        static IntPtr GetFileExtensionImage(
            string ext,
            IntPtr sharedWorkspace)
        {
            IntPtr extPtr = CreateCFString(ext);
            IntPtr result = objc_msgSend_retIntPtr_IntPtr(
                sharedWorkspace,
                GetSelectorHandle("iconForFileType:"),
                extPtr);

            CFRelease(extPtr);

            return result;
        }

        /// <summary>
        /// Encodes the text as UTF-16 bytes and creates a CFString from them; "abc" becomes 6
        /// bytes. The caller owns the result and must CFRelease it.
        /// </summary>
        static unsafe IntPtr CreateCFString(string aString)
        {
            byte[] bytes = System.Text.Encoding.Unicode.GetBytes(aString);

            fixed (byte* buffer = bytes)
            {
                return CFStringCreateWithBytes(
                    IntPtr.Zero,
                    (IntPtr)buffer,
                    bytes.Length,
                    CFStringEncoding.UTF16,
                    false);
            }
        }

        /// <summary>
        /// Looks up or registers a selector by name; every message sent in this class uses it.
        /// </summary>
        [DllImport(LibObjC, EntryPoint = "sel_registerName")]
        public static extern IntPtr GetSelectorHandle(string name);

        /// <summary>
        /// Each objc_msgSend import gives the same native entry point a different typed signature
        /// for its arguments and return value.
        /// </summary>
        [DllImport(LibObjC, EntryPoint = "objc_msgSend")]
        static extern IntPtr objc_msgSend_retIntPtr(IntPtr target, IntPtr selector);

        [DllImport(LibObjC, EntryPoint = "objc_msgSend")]
        static extern IntPtr objc_msgSend_retIntPtr_IntPtr(
            IntPtr target, IntPtr selector, IntPtr param);

        [DllImport(LibObjC, EntryPoint = "objc_msgSend")]
        static extern IntPtr objc_msgSend_retIntPtr_CGRect_IntPtr_IntPtr(
            IntPtr target,
            IntPtr selector,
            CGRect param1,
            IntPtr param2,
            IntPtr param3);

        [DllImport(LibObjC, EntryPoint = "objc_msgSend")]
        static extern IntPtr objc_msgSend_retIntPtr_outCGRect_IntPtr_IntPtr(
            IntPtr target,
            IntPtr selector,
            out CGRect param1,
            IntPtr param2,
            IntPtr param3);

        [DllImport(AppKitFramework, EntryPoint = "objc_getClass", CharSet = CharSet.Ansi)]
        static extern IntPtr objc_getClass(string name);

        [DllImport(AppKitFramework)]
        static extern IntPtr NSSelectorFromString(IntPtr cfstr);

        [DllImport(FoundationFramework)]
        static extern IntPtr CFStringCreateWithBytes(
            IntPtr allocator,
            IntPtr buffer,
            long bufferLength,
            CFStringEncoding encoding,
            bool isExternalRepresentation);

        [DllImport(FoundationFramework)]
        static extern void CFRelease(IntPtr handle);

        [DllImport(CoreGraphicsFramework)]
        static extern IntPtr CGColorSpaceCreateDeviceRGB();

        [DllImport(CoreGraphicsFramework)]
        static extern void CGColorSpaceRelease(IntPtr colorSpace);

        [DllImport(CoreGraphicsFramework)]
        static extern IntPtr CGBitmapContextCreate(
            IntPtr data,
            int width,
            int height,
            int bitsPerComponent,
            int bytesPerRow,
            IntPtr colorSpace,
            uint bitmapInfo);

        [DllImport(CoreGraphicsFramework)]
        static extern void CGContextDrawImage(
            IntPtr context,
            CGRect rect,
            IntPtr image);

        [DllImport(CoreGraphicsFramework)]
        static extern void CGContextRelease(IntPtr context);

        /// <summary>
        /// Laid out sequentially with NFloat fields to match the native CGRect: origin x and y,
        /// then width and height.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential)]
        struct CGRect
        {
            public NFloat X;
            public NFloat Y;
            public NFloat Width;
            public NFloat Height;
        }

        enum CFStringEncoding : uint
        {
            UTF16 = 0x0100,
            UTF16BE = 0x10000100,
            UTF16LE = 0x14000100,
            ASCII = 0x0600
        }

        const string LibObjC = "/usr/lib/libobjc.dylib";

        const string FoundationFramework =
            "/System/Library/Frameworks/Foundation.framework/Foundation";

        const string AppKitFramework =
            "/System/Library/Frameworks/AppKit.framework/AppKit";

        const string CoreGraphicsFramework =
            "/System/Library/Frameworks/CoreGraphics.framework/CoreGraphics";

        static ILog mLog = LogManager.GetLogger("MacOsImagesProvider");
    }
}
