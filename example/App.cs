using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Layout;

using AppUiFramework.Theme;
using PlasticGui;

namespace AppUiFramework.Example
{
    /// <summary>
    /// Starts the theme (the saved one, else light) and shows a few controls in a window.
    /// </summary>
    class App : Application
    {
        public override void Initialize()
        {
            AppTheme.Initialize(null, new TraceTimer.Span());
        }

        public override void OnFrameworkInitializationCompleted()
        {
            Button switchButton = new Button { Content = "Switch light / dark" };
            switchButton.Click += (sender, e) => AppTheme.SwitchTheme(
                AppTheme.CurrentTheme == AppTheme.Name.Dark ? AppTheme.Name.Light : AppTheme.Name.Dark);

            StackPanel panel = new StackPanel { Margin = new Thickness(20), Spacing = 12 };
            panel.Children.Add(new TextBlock { Text = "AppUiFramework", Classes = { "h1" } });
            panel.Children.Add(new Image { Source = LoadedImages.GetImage("IconWarning"), Width = 16, Height = 16, HorizontalAlignment = HorizontalAlignment.Left });
            panel.Children.Add(new TextBox { Watermark = "Type here" });
            panel.Children.Add(new CheckBox { Content = "A check box" });
            panel.Children.Add(switchButton);

            ((IClassicDesktopStyleApplicationLifetime)ApplicationLifetime).MainWindow =
                new Window { Title = "AppUiFramework example", Width = 480, Height = 360, Content = panel };

            base.OnFrameworkInitializationCompleted();
        }
    }
}
