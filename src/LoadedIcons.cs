/*
 * Creates window icons from files found through ResourceLoader.GetIconPath and caches them by
 * name. A missing file yields null and is not cached, so the file check repeats on the next
 * request.
 */
using System.IO;
using System.Collections.Generic;

using Avalonia.Media.Imaging;

using AppUiFramework.Theme;

namespace AppUiFramework
{
    static class LoadedIcons
    {
        internal static Avalonia.Controls.WindowIcon GetIcon(string iconName)
        {
            if (mLoadedIcons.TryGetValue(iconName, out Avalonia.Controls.WindowIcon img))
                return img;

            // The name is used as given, with no extension added.
            string imagePath = ResourceLoader.GetIconPath(iconName);
            if (!File.Exists(imagePath))
                return null;

            Avalonia.Controls.WindowIcon result = new Avalonia.Controls.WindowIcon(imagePath);

            mLoadedIcons.Add(iconName, result);

            return result;
        }

        static Dictionary<string, Avalonia.Controls.WindowIcon> mLoadedIcons =
            new Dictionary<string, Avalonia.Controls.WindowIcon>();
    }
}
