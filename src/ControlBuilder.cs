/*
 * Creates an AvatarImage for a user name as a square of iconSize pixels (32 by default), centered
 * both ways in its slot; how the avatar is drawn from that name is up to AvatarImage.
 */
using Avalonia.Controls;
using Avalonia.Layout;

using AppUiFramework.Controls;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class AvatarImages
        {
            public static AvatarImage Create(string userName, int iconSize = 32)
            {
                AvatarImage result = new AvatarImage()
                {
                    UserName = userName,
                    Width = iconSize,
                    Height = iconSize
                };

                result.HorizontalAlignment = HorizontalAlignment.Center;
                result.VerticalAlignment = VerticalAlignment.Center;
                return result;
            }
        }
    }
}
