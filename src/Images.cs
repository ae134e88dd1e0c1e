/*
 * Provides Image factories and shared pixel sizes: icon 16, button 18, small button 12, context
 * menu 18 and avatar 19. CreateImage sets the source, and its overloads also fix width and height.
 * Menu images use the context-menu size and are centered vertically. None of these set an opacity
 * mask, unlike Buttons.CreateButtonImage.
 */
using Avalonia.Controls;
using Avalonia.Media;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class Images
        {
            public const double IconImageSize = 16;
            internal const double ButtonImageSize = 18;
            internal const double SmallButtonImageSize = 12;
            internal const double ContextMenuImageSize = 18;
            internal const double AvatarImageSize = 19;

            /// <summary>
            /// Without a set size, the Image takes its size from the source and the space it is
            /// given.
            /// </summary>
            public static Image CreateImage(IImage image)
            {
                Image result = new Image();
                result.Source = image;
                return result;
            }

            public static Image CreateImage(IImage image, double width, double height)
            {
                Image result = new Image();
                result.Source = image;
                result.Width = width;
                result.Height = height;
                return result;
            }

            public static Image CreateImage(IImage image, double size)
            {
                Image result = new Image();
                result.Source = image;
                result.Width = size;
                result.Height = size;
                return result;
            }

            public static Image CreateMenuImage(IImage image)
            {
                Image result = CreateImage(image, ContextMenuImageSize);
                result.VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center;
                return result;
            }
        }
    }
}
