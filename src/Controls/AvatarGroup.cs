using System.Collections.Generic;

using Avalonia.Controls;
using Avalonia.Layout;

namespace AppUiFramework.Controls
{
    /// <summary>
    /// The avatars of several users in a row; the tooltip is CustomTooltip if set, otherwise the
    /// user names.
    /// </summary>
    public class AvatarGroup : StackPanel
    {
        public object CustomTooltip { get; set; }

        public AvatarGroup()
        {
            Orientation = Orientation.Horizontal;
            Spacing = 2;
        }

        public void SetAvatars(List<string> userNames)
        {
            Children.Clear();

            double size = double.IsNaN(Height) ? DEFAULT_AVATAR_SIZE : Height;

            foreach (string userName in userNames)
            {
                Children.Add(new AvatarImage
                {
                    UserName = userName,
                    Width = size,
                    Height = size
                });
            }

            ToolTip.SetTip(this, CustomTooltip ?? string.Join(", ", userNames));
        }

        const double DEFAULT_AVATAR_SIZE = 16;
    }
}
