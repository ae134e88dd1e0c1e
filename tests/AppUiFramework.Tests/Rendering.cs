/*
 * Lays out the control at a square size, renders it through Skia into a RenderTargetBitmap and
 * copies the whole bitmap into a byte array. Images are first wrapped in a 16 by 16 Image control.
 */
using System;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Media.Imaging;

namespace AppUiFramework.Tests
{
    /// <summary>
    /// Renders a control or an image and reads the colour of one of its pixels.
    /// </summary>
    internal static class Rendering
    {
        internal static Color GetPixel(IImage image, int x, int y)
        {
            return GetPixel(new Image { Source = image, Width = 16, Height = 16 }, 16, x, y);
        }

        internal static Color GetPixel(Control control, int size, int x, int y)
        {
            // Without measure and arrange the control has no bounds and renders nothing.
            control.Measure(new Size(size, size));
            control.Arrange(new Rect(0, 0, size, size));

            using RenderTargetBitmap bitmap = new RenderTargetBitmap(new PixelSize(size, size));
            bitmap.Render(control);

            byte[] pixels = new byte[size * size * 4];
            unsafe
            {
                fixed (byte* buffer = pixels)
                    bitmap.CopyPixels(new PixelRect(0, 0, size, size), (IntPtr)buffer, pixels.Length, size * 4);
            }

            // Each pixel takes four bytes and each row size*4 bytes. Pixel 8,8 of a 16 square
            // starts at (8*16+8)*4 = 544. The bytes are read as blue, green, red, alpha.
            int offset = (y * size + x) * 4;
            return Color.FromArgb(pixels[offset + 3], pixels[offset + 2], pixels[offset + 1], pixels[offset]);
        }
    }
}
