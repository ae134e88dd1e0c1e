/*
 * Entry point: configures Avalonia with App, detects the platform and runs the desktop lifetime.
 */
using Avalonia;

namespace AppUiFramework.Example
{
    static class Program
    {
        public static void Main(string[] args)
        {
            AppBuilder.Configure<App>()
                .UsePlatformDetect()
                .StartWithClassicDesktopLifetime(args);
        }
    }
}
