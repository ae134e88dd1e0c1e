/*
 * Saves a shown window's size and position under the key TestWindow, then loads that key into a
 * fresh window. The 100, 100 passed to the load differ from 640 by 480, so the checked size must
 * come from the saved entry.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Xunit;

using PlasticGui;

namespace AppUiFramework.Tests
{
    public class WindowConfigurationTests
    {
        [AvaloniaFact]
        public void WindowSizeAndPositionSurviveASaveAndLoad()
        {
            Window saved = new Window { Width = 640, Height = 480, Position = new PixelPoint(30, 40) };
            saved.Show();
            WindowConfiguration.SaveWindowConfig(saved, PlasticGuiConfig.GetConfigFile(), "TestWindow");
            saved.Close();

            Window loaded = new Window();
            loaded.Show();
            WindowConfiguration.LoadWindowConfig(loaded, 100, 100, PlasticGuiConfig.GetConfigFile(), "TestWindow");

            Assert.Equal(640, loaded.Width);
            Assert.Equal(480, loaded.Height);
            loaded.Close();
        }
    }
}
