/*
 * Saves a window's maximized flag, position and size to a section of a configuration file, and
 * restores them. Missing keys load as the current position and the given default size. A window
 * whose top-left corner lies on no screen is moved onto the primary screen, and then the window
 * state is set through PlasticDispatcher. Both methods take a Window, so a PlasticWindowBase is
 * read and sized through Window's Width and Height, not its hiding ones.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Platform;

using Codice.Utils;

using AppUiFramework.Threading;

namespace AppUiFramework
{
    public static class WindowConfiguration
    {
        public static void SaveWindowConfig(
            Window targetWindow,
            string configFile,
            string configSection)
        {
            // Nothing is written for a minimized window, so the values saved before stay in the
            // file.
            if (targetWindow.WindowState == WindowState.Minimized)
                return;

            bool isMaximized = targetWindow.WindowState == WindowState.Maximized;

            ConfigurationSection section = ConfigurationManager.GetSection(configFile, configSection);
            section.SetBool("MAXIMIZED", isMaximized);

            int left = targetWindow.Position.X;
            int top = targetWindow.Position.Y;

            double width = targetWindow.Width;
            double height = targetWindow.Height;

            // A maximized window stores the top-left corner of its screen; if no screen is found,
            // the window position is kept.
            if (isMaximized)
            {
                Screen screen = targetWindow.Screens.ScreenFromVisual(targetWindow);
                if (screen != null)
                {
                    left = screen.Bounds.X;
                    top = screen.Bounds.Y;
                }
            }

            section.SetInt("LEFT", left);
            section.SetInt("TOP", top);

            // Sizes of zero or less, or NaN, are not written, which keeps any earlier value in the
            // file.
            if (width > 0)
                section.SetDouble("WIDTH", width);

            if (height > 0)
                section.SetDouble("HEIGHT", height);

            ConfigurationManager.Save(configFile);
        }

        public static void LoadWindowConfig(
            Window targetWindow,
            int defaultWidth,
            int defaultHeight,
            string configFile,
            string configSection)
        {
            ConfigurationSection section = ConfigurationManager.GetSection(configFile, configSection);

            bool isMaximized = section.GetBool("MAXIMIZED", false);

            int left = section.GetInt("LEFT", targetWindow.Position.X);
            int top = section.GetInt("TOP", targetWindow.Position.Y);

            double width = section.GetDouble("WIDTH", defaultWidth);
            double height = section.GetDouble("HEIGHT", defaultHeight);

            // A stored or default size of zero or less ends the restore, leaving position, size
            // and state unchanged.
            if (width <= 0 || height <= 0) return;

            // Sizes are cut to whole pixels, e.g. 812.6 becomes 812.
            PixelRect restoredRect = new PixelRect(left, top, (int)width, (int)height);

            restoredRect = EnsureRectVisibleOnScreens(restoredRect, targetWindow.Screens);

            targetWindow.Position = new PixelPoint(restoredRect.Position.X, restoredRect.Position.Y);

            targetWindow.Width = restoredRect.Width;
            targetWindow.Height = restoredRect.Height;

            PlasticDispatcher.InvokeAsync(() =>
            {
                targetWindow.WindowState = isMaximized ? WindowState.Maximized : WindowState.Normal;
            });
        }

        static PixelRect EnsureRectVisibleOnScreens(
            PixelRect targetRect,
            Screens screens)
        {
            // Only the top-left corner is checked. E.g. with a 1920x1080 primary screen at 0,0 and
            // no screen at a saved 2500,100, the result is 50,50 with the same size.
            foreach (Screen screen in screens.All)
            {
                if (screen.Bounds.Contains(targetRect.Position))
                    return targetRect;
            }

            return new PixelRect(
                screens.Primary.Bounds.X + 50,
                screens.Primary.Bounds.Y + 50,
                targetRect.Width,
                targetRect.Height);
        }
    }
}
