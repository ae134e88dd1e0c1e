using System.Collections.Generic;
using System.Reflection;

using Avalonia.Controls;
using Avalonia.Threading;
using Xunit.Sdk;

[assembly: AppUiFramework.Tests.CloseWindowsAfterTest]

namespace AppUiFramework.Tests
{
    /// <summary>
    /// Closes the windows a test opened before its application is torn down, so that nothing of
    /// them renders after the application's services are gone.
    /// </summary>
    public class CloseWindowsAfterTestAttribute : BeforeAfterTestAttribute
    {
        static CloseWindowsAfterTestAttribute()
        {
            Window.WindowOpenedEvent.AddClassHandler<Window>((window, e) => mOpenWindows.Add(window));
        }

        public override void After(MethodInfo methodUnderTest)
        {
            for (int i = mOpenWindows.Count - 1; i >= 0; i--)
                mOpenWindows[i].Close();

            mOpenWindows.Clear();
            Dispatcher.UIThread.RunJobs();
        }

        static readonly List<Window> mOpenWindows = new List<Window>();
    }
}
