// Stand-in for PlasticAvalonia.Ui.GetPlasticShortcut of the host program's Avalonia assembly: the
// key gestures of the common commands, with Cmd on macOS and Ctrl elsewhere.
using System;

using Avalonia.Input;

namespace PlasticAvalonia.Ui
{
    public static class GetPlasticShortcut
    {
        public static KeyGesture ForZoomIn { get; } = new KeyGesture(Key.OemPlus, Command);
        public static KeyGesture ForZoomInNumPad { get; } = new KeyGesture(Key.Add, Command);
        public static KeyGesture ForZoomOut { get; } = new KeyGesture(Key.OemMinus, Command);
        public static KeyGesture ForZoomReset { get; } = new KeyGesture(Key.D0, Command);
        public static KeyGesture ForZoomResetNumPad { get; } = new KeyGesture(Key.NumPad0, Command);

        public static KeyGesture ForSearch()
        {
            return new KeyGesture(Key.F, Command);
        }

        public static KeyGesture ForSelectAll()
        {
            return new KeyGesture(Key.A, Command);
        }

        static KeyModifiers Command
        {
            get { return OperatingSystem.IsMacOS() ? KeyModifiers.Meta : KeyModifiers.Control; }
        }
    }
}
