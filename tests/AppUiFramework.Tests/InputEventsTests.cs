/*
 * Drives a shown headless window with a simulated right click while Control is held, and checks
 * two paths. The context request passed to ProcessEvent.ContextRequested must reach an
 * IPlasticContextMenu with the target control and the pointer position. The MouseEvents helpers
 * must read the modifier and the right button from the press.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Xunit;

namespace AppUiFramework.Tests
{
    public class InputEventsTests
    {
        [AvaloniaFact]
        public void RightClickOpensTheMenuAtThePointerAndReadsTheModifiers()
        {
            // Left and top alignment pin the border to the window's origin. The window point 30,40
            // is then also 30,40 inside the border, so the menu position can be compared directly.
            Border target = new Border
            {
                Background = Brushes.White,
                Width = 100,
                Height = 100,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top
            };
            Window window = new Window { Content = target, Width = 200, Height = 200 };
            Menu menu = new Menu();
            bool ctrlOrCmd = false;
            bool rightButton = false;

            target.ContextRequested += (sender, e) => ProcessEvent.ContextRequested(menu, target, e);
            target.PointerPressed += (sender, e) =>
            {
                ctrlOrCmd = MouseEvents.IsCtrlOrCmdPressed(e);
                rightButton = MouseEvents.IsRightButtonPressed(e.GetCurrentPoint(target));
            };
            window.Show();

            window.MouseDown(new Point(30, 40), MouseButton.Right, RawInputModifiers.Control);
            window.MouseUp(new Point(30, 40), MouseButton.Right, RawInputModifiers.Control);

            Assert.Equal(new Point(30, 40), menu.Position);
            Assert.Same(target, menu.Control);
            Assert.True(ctrlOrCmd);
            Assert.True(rightButton);
            window.Close();
        }

        /// <summary>
        /// Records the arguments of the last Popup call. Until a call arrives they stay null and
        /// 0,0, so the assertions fail if the menu never pops up.
        /// </summary>
        class Menu : ProcessEvent.IPlasticContextMenu
        {
            internal Control Control;
            internal Point Position;

            void ProcessEvent.IPlasticContextMenu.Popup(Control control, Point position)
            {
                Control = control;
                Position = position;
            }
        }
    }
}
