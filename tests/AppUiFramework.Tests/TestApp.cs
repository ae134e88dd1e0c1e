using System;
using System.IO;
using System.Threading;

using Avalonia;
using Avalonia.Headless;

using AppUiFramework.Theme;
using AppUiFramework.Threading;
using Codice.Client.Common.Threading;
using PlasticGui;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
[assembly: AvaloniaTestApplication(typeof(AppUiFramework.Tests.TestApp))]

namespace AppUiFramework.Tests
{
    /// <summary>
    /// The headless application of the tests: the GUI config lives in a folder of its own, and the
    /// theme starts as a program starts it.
    /// </summary>
    public class TestApp : Application
    {
        public static AppBuilder BuildAvaloniaApp()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigHome);
            // The test runner holds pool threads while a test runs; background work and timers
            // get threads of their own at once.
            ThreadPool.SetMinThreads(16, 16);

            return AppBuilder.Configure<TestApp>()
                .UseSkia()
                .UseHeadless(new AvaloniaHeadlessPlatformOptions { UseHeadlessDrawing = false });
        }

        public override void Initialize()
        {
            ThreadWaiter.Initialize(new PlasticThreadWaiterBuilder());
            AppTheme.Initialize(false, new TraceTimer.Span());
        }

        /// <summary>
        /// Starts the theme again as a new run of the program would.
        /// </summary>
        internal static void RestartTheme(bool? useDarkThemeArg)
        {
            Current.Styles.Clear();
            AppTheme.Initialize(useDarkThemeArg, new TraceTimer.Span());
        }

        internal static readonly string ConfigHome = Path.Combine(
            Path.GetTempPath(), "appuiframework-tests-" + Environment.ProcessId);
    }
}
