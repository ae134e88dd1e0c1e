/*
 * Tests AppTheme in the one headless app that every test shares, so theme state carries from test
 * to test. Dispose switches back to Light after each test. A restart is simulated with
 * TestApp.RestartTheme, which clears the application styles and runs AppTheme.Initialize again.
 * The saved choice lives in the config file under the tests' own config folder.
 */
using System;
using System.IO;

using Avalonia;
using Avalonia.Headless.XUnit;
using Avalonia.Media;
using Avalonia.Styling;
using Xunit;

using AppUiFramework.Theme;
using PlasticGui;

namespace AppUiFramework.Tests.Theme
{
    public class AppThemeTests : IDisposable
    {
        public void Dispose()
        {
            AppTheme.SwitchTheme(AppTheme.Name.Light);
        }

        [AvaloniaFact]
        public void ThemeStartsFromTheArgumentOverTheSavedSetting()
        {
            // Light is saved first, so ending up Dark shows that the argument true overrides the
            // saved setting.
            AppTheme.SwitchTheme(AppTheme.Name.Light);

            TestApp.RestartTheme(true);

            Assert.Equal(AppTheme.Name.Dark, AppTheme.CurrentTheme);
            Assert.Equal(DarkTextColor, ThemeColors.GetColor(ThemeColors.Name.TextColor));
            Assert.Equal(ThemeVariant.Dark, Application.Current.ActualThemeVariant);
        }

        [AvaloniaFact]
        public void ThemeStartsFromTheSavedSettingAfterARestart()
        {
            AppTheme.SwitchTheme(AppTheme.Name.Dark);

            Assert.Contains("ColorTheme=Dark", File.ReadAllText(PlasticGuiConfig.GetConfigFile()));

            // A null argument leaves the choice to the setting the switch above saved.
            TestApp.RestartTheme(null);

            Assert.Equal(AppTheme.Name.Dark, AppTheme.CurrentTheme);
            Assert.Equal(DarkTextColor, ThemeColors.GetColor(ThemeColors.Name.TextColor));
        }

        [AvaloniaFact]
        public void SwitchTellsTheListenersAndTheFluentTheme()
        {
            Listener listener = new Listener();
            AppTheme.AddChangeListener(listener);

            try
            {
                AppTheme.SwitchTheme(AppTheme.Name.Dark);
            }
            finally
            {
                // Removed in finally so that a failing switch does not leave the listener
                // registered for later tests.
                AppTheme.RemoveChangeListener(listener);
            }

            Assert.Equal(AppTheme.Name.Dark, listener.Theme);
            Assert.Equal(ThemeVariant.Dark, Application.Current.ActualThemeVariant);
        }

        [AvaloniaFact]
        public void EveryBrushIsFoundInBothThemesAndFollowsTheSwitch()
        {
            foreach (AppTheme.Name theme in Enum.GetValues<AppTheme.Name>())
            {
                AppTheme.SwitchTheme(theme);

                foreach (ThemeBrushes.Name name in Enum.GetValues<ThemeBrushes.Name>())
                    Assert.NotSame(Brushes.Red, ThemeBrushes.GetBrush(name));
            }

            // The brush is fetched once and only its Color is read after the switch. The same
            // object must therefore change colour, and holders of a brush need not fetch it again.
            IBrush textBrush = ThemeBrushes.GetBrush(ThemeBrushes.Name.TextBrush);
            Color darkColor = ((ISolidColorBrush)textBrush).Color;

            AppTheme.SwitchTheme(AppTheme.Name.Light);

            Assert.NotEqual(darkColor, ((ISolidColorBrush)textBrush).Color);
        }

        [AvaloniaFact]
        public void IconIsTintedWithTheIconBrushAndRetintedOnSwitch()
        {
            // The image is fetched once and rendered before and after the switch, so the retint
            // must happen on this same object.
            IImage icon = LoadedImages.GetImage("IconWarning");

            Assert.Equal(
                ThemeBrushes.GetBrushColor(ThemeBrushes.Name.IconPrimaryBrush),
                Rendering.GetPixel(icon, 8, 8));

            AppTheme.SwitchTheme(AppTheme.Name.Dark);

            Assert.Equal(
                ThemeBrushes.GetBrushColor(ThemeBrushes.Name.IconPrimaryBrush),
                Rendering.GetPixel(icon, 8, 8));
        }

        class Listener : AppTheme.IChangeListener
        {
            internal AppTheme.Name? Theme;

            void AppTheme.IChangeListener.OnAppThemeChanged(AppTheme.Name theme)
            {
                Theme = theme;
            }
        }

        static readonly Color DarkTextColor = Color.Parse("#E6E6E6");
    }
}
