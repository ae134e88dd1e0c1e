/*
 * Formats the first listed screen as width x height text, e.g. 1920x1080, not the window's own
 * screen.
 */
using Avalonia.Controls;

namespace AppUiFramework
{
    public static class ScreenResolution
    {
        public static string Get(Window window)
        {
            return string.Format(
                "{0}x{1}", 
                window.Screens.All[0].Bounds.Width,
                window.Screens.All[0].Bounds.Height);
        }
    }
}
