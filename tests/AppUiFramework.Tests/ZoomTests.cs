/*
 * Tests the shared ZoomHandler and the controls that follow it. The constructor and Dispose both
 * run the reset command, so each test starts and ends at the reset level. Zoom changes come from
 * key presses on a shown PlasticWindowBase or from the static commands. They are checked on
 * ZoomHandler.Instance, on a ZoomTransformControl's ScaleTransform and on window sizes.
 */
using System;
using System.Reflection;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Media;
using Xunit;

namespace AppUiFramework.Tests
{
    public class ZoomTests : IDisposable
    {
        public ZoomTests()
        {
            ZoomHandler.ZoomResetCommand.Execute(null);
        }

        public void Dispose()
        {
            ZoomHandler.ZoomResetCommand.Execute(null);
        }

        [AvaloniaFact]
        public void ZoomShortcutsScaleTheContentOfTheWindow()
        {
            ZoomTransformControl zoom = new ZoomTransformControl { Child = new TextBlock { Text = "zoomed" } };
            Window window = new PlasticWindowBase { Content = zoom, Width = 400, Height = 300 };
            window.Show();

            // Each Ctrl+= press adds 0.1 from the reset level, going 1.0, 1.1, 1.2. The Ctrl+-
            // press then brings it back to 1.1.
            window.KeyPress(Key.OemPlus, RawInputModifiers.Control, PhysicalKey.Equal, "=");
            window.KeyPress(Key.OemPlus, RawInputModifiers.Control, PhysicalKey.Equal, "=");

            Assert.Equal(1.2, ZoomHandler.Instance.ZoomLevel);
            Assert.Equal(1.2, ((ScaleTransform)zoom.LayoutTransform).ScaleX);

            window.KeyPress(Key.OemMinus, RawInputModifiers.Control, PhysicalKey.Minus, "-");

            Assert.Equal(1.1, ((ScaleTransform)zoom.LayoutTransform).ScaleY);
            window.Close();
        }

        [AvaloniaFact]
        public void ZoomIsClampedSavedAndThereAfterARestartOfTheHandler()
        {
            // Forty steps of 0.1 would go from 1.0 to 5.0, and on the way back below zero. The
            // level is held at 4.0 going up and at 0.5 going down.
            for (int i = 0; i < 40; i++)
                ZoomHandler.ZoomInCommand.Execute(null);

            Assert.Equal(4.0, ZoomHandler.Instance.ZoomLevel);

            for (int i = 0; i < 40; i++)
                ZoomHandler.ZoomOutCommand.Execute(null);

            Assert.Equal(0.5, ZoomHandler.Instance.ZoomLevel);

            // A new handler built after the instance is cleared still reports 0.5, so the level
            // was saved and read back.
            ZoomHandler.ClearInstance();

            Assert.Equal(0.5, ZoomHandler.Instance.ZoomLevel);
        }

        [AvaloniaFact]
        public void WindowKeepsItsUnzoomedSize()
        {
            ZoomHandler.ZoomInCommand.Execute(null);
            ZoomHandler.ZoomInCommand.Execute(null);

            UserResizedWindow resizing = new UserResizedWindow(PlasticWindowBase.ZoomResizeBehaviour.ResizeWithZoom);
            // At zoom 1.2, a user resize to 600 by 360 leaves ResizeWithZoom at 500 by 300, the
            // size divided by 1.2. DontResize keeps 600 by 360.
            resizing.ResizeAsTheUser(new Size(600, 360));

            UserResizedWindow fixedSize = new UserResizedWindow(PlasticWindowBase.ZoomResizeBehaviour.DontResize);
            fixedSize.ResizeAsTheUser(new Size(600, 360));

            Assert.Equal(500, resizing.Width);
            Assert.Equal(300, resizing.Height);
            Assert.Equal(600, fixedSize.Width);
            Assert.Equal(360, fixedSize.Height);
        }

        class UserResizedWindow : PlasticWindowBase
        {
            internal UserResizedWindow(ZoomResizeBehaviour behaviour)
                : base(behaviour)
            {
            }

            internal void ResizeAsTheUser(Size clientSize)
            {
                // The constructor used here is non-public, so reflection builds the event args
                // with the new client size and the User reason, then passes them to the protected
                // OnResized.
                OnResized((WindowResizedEventArgs)Activator.CreateInstance(
                    typeof(WindowResizedEventArgs),
                    BindingFlags.NonPublic | BindingFlags.Instance,
                    null,
                    new object[] { clientSize, WindowResizeReason.User },
                    null));
            }
        }
    }
}
