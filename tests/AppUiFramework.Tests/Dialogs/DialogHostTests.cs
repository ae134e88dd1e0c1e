/*
 * Tests DialogHostContent through a small NameDialog placed in a DialogHost. ShowDialog returns
 * only once the dialog is closed, so every test first posts its interactions to the UI dispatcher
 * at Background priority; they run while ShowDialog is waiting. NameDialog records its open and
 * close hooks and whether the host was open at the time. The result is the value given to Close,
 * or null when the dialog is dismissed.
 */
using System.Collections.Generic;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Threading;
using Xunit;

using AppUiFramework.Controls.DialogHostAvalonia;

namespace AppUiFramework.Tests.Dialogs
{
    public class DialogHostTests
    {
        [AvaloniaFact]
        public void DialogReturnsTheResultItIsClosedWithAndRunsItsHooks()
        {
            DialogHost host = new DialogHost { Content = new TextBlock { Text = "page" } };
            ControlBuilderTests.Show(host);
            NameDialog dialog = new NameDialog(host);

            Dispatcher.UIThread.Post(() =>
            {
                // Read inside the posted action, host.IsOpen shows whether the host was open while
                // the dialog was displayed.
                dialog.IsShown = host.IsOpen;
                dialog.Close("ann");
            }, DispatcherPriority.Background);

            Assert.Equal("ann", dialog.ShowDialog());
            Assert.True(dialog.IsShown);
            // Each hook ran once, and in order.
            Assert.Equal(new[] { "opened", "closed" }, dialog.Hooks);
            Assert.False(host.IsOpen);
        }

        [AvaloniaFact]
        public void EscapeAndAClickAwayCloseWithTheDefault()
        {
            DialogHost host = new DialogHost { Content = new TextBlock { Text = "page" }, Width = 400, Height = 300 };
            Window window = ControlBuilderTests.Show(host);
            NameDialog dialog = new NameDialog(host);

            // Escape dismisses the dialog, and ShowDialog returns null.
            Dispatcher.UIThread.Post(() => window.KeyPress(Key.Escape, RawInputModifiers.None), DispatcherPriority.Background);

            Assert.Null(dialog.ShowDialog());

            Dispatcher.UIThread.Post(() =>
            {
                // Point (2, 2) is in the corner of the 400 x 300 host, outside the 200 x 100
                // dialog, so this is a click away.
                window.MouseDown(new Point(2, 2), MouseButton.Left);
                window.MouseUp(new Point(2, 2), MouseButton.Left);
                dialog.IsShown = host.IsOpen;
                dialog.Close("kept open");
            }, DispatcherPriority.Background);

            // With false the click away leaves the dialog open, so the later Close decides the
            // result and IsShown is still true.
            Assert.Equal("kept open", dialog.ShowDialog(false));
            Assert.True(dialog.IsShown);

            Dispatcher.UIThread.Post(() =>
            {
                window.MouseDown(new Point(2, 2), MouseButton.Left);
                window.MouseUp(new Point(2, 2), MouseButton.Left);
            }, DispatcherPriority.Background);

            // With true the same click away closes the dialog, and the result is null.
            Assert.Null(dialog.ShowDialog(true));
        }

        class NameDialog : DialogHostContent<string>
        {
            /// <summary>
            /// Appended by the two overridden hooks.
            /// </summary>
            internal readonly List<string> Hooks = new List<string>();
            internal bool IsShown;

            internal NameDialog(DialogHost host)
                : base(host)
            {
                Child = new TextBox();
                Width = 200;
                Height = 100;
            }

            protected override void OnDialogOpened(object sender, DialogOpenedEventArgs e)
            {
                Hooks.Add("opened");
            }

            protected override void OnDialogClosed(object sender, DialogClosingEventArgs e)
            {
                Hooks.Add("closed");
            }
        }
    }
}
