using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;

using AppUiFramework.Controls;
using AppUiFramework.Theme;
using AppUiFramework.Threading;
using Codice.Client.Common.Threading;
using PlasticGui;

namespace AppUiFramework.Example
{
    /// <summary>
    /// Starts the theme (the saved one, else light) and shows a few controls in a window whose
    /// content zooms with Ctrl+plus and Ctrl+minus.
    /// </summary>
    class App : Application
    {
        public override void Initialize()
        {
            ThreadWaiter.Initialize(new PlasticThreadWaiterBuilder());
            AppTheme.Initialize(null, new TraceTimer.Span());
        }

        public override void OnFrameworkInitializationCompleted()
        {
            Button switchButton = ControlBuilder.Buttons.CreatePrimaryButton("Switch light / dark");
            switchButton.Click += (sender, e) => AppTheme.SwitchTheme(
                AppTheme.CurrentTheme == AppTheme.Name.Dark ? AppTheme.Name.Light : AppTheme.Name.Dark);

            TextBox searchTextBox = ControlBuilder.TextBoxes.CreateSearchTextBox();
            searchTextBox.Watermark = "Search";

            TextBlock answer = ControlBuilder.TextBlocks.CreateTextBlock();
            Button askButton = ControlBuilder.Buttons.CreateButton("Ask a question");

            StackPanel panel = new StackPanel { Margin = new Thickness(20), Spacing = 12 };
            panel.Children.Add(ControlBuilder.TextBlocks.CreateTitle("AppUiFramework"));
            panel.Children.Add(ControlBuilder.Notifications.Create(
                "Ctrl+plus and Ctrl+minus zoom this window", ControlBuilder.Notifications.IconType.Information));
            panel.Children.Add(searchTextBox);
            panel.Children.Add(ControlBuilder.Checkboxes.CreateCheckBox("A check box"));
            panel.Children.Add(switchButton);
            panel.Children.Add(askButton);
            panel.Children.Add(answer);

            PlasticWindowBase window = new PlasticWindowBase
            {
                Title = "AppUiFramework example",
                Width = 480,
                Height = 480,
                Content = new ZoomTransformControl { Child = panel }
            };

            askButton.Click += (sender, e) => answer.Text = "Clicked: " + MessageBox.ShowStandardMessage(
                window, "Question", "Keep the changes?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

            ((IClassicDesktopStyleApplicationLifetime)ApplicationLifetime).MainWindow = window;

            base.OnFrameworkInitializationCompleted();
        }
    }
}
