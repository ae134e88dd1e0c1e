/*
 * Answers modifier and key questions from Avalonia pointer, key and drag event arguments. It tests
 * the KeyModifiers flags or the Key value, and the Command checks read the Meta flag.
 */
using Avalonia.Input;

namespace AppUiFramework
{
    public static class KeyboardEvents
    {
        /// <summary>
        /// Takes no event and returns false in every case, so it never reports a held Shift key.
        /// </summary>
        public static bool IsShiftPressed()
        {
            return false;
        }

        /// <summary>
        /// Control and Command are separate checks here. MouseEvents.IsCtrlOrCmdPressed combines
        /// them according to the platform.
        /// </summary>
        public static bool IsControlPressed(PointerEventArgs pointerEvent)
        {
            return pointerEvent.KeyModifiers.HasFlag(KeyModifiers.Control);
        }

        public static bool IsCommandPressed(PointerEventArgs pointerEvent)
        {
            return pointerEvent.KeyModifiers.HasFlag(KeyModifiers.Meta);
        }

        public static bool IsAltPressed(KeyEventArgs keyEvent)
        {
            return keyEvent.KeyModifiers.HasFlag(KeyModifiers.Alt);
        }

        public static bool IsControlPressed(KeyEventArgs keyEvent)
        {
            return keyEvent.KeyModifiers.HasFlag(KeyModifiers.Control);
        }

        public static bool IsCommandPressed(KeyEventArgs keyEvent)
        {
            return keyEvent.KeyModifiers.HasFlag(KeyModifiers.Meta);
        }

        public static bool IsShiftPressed(KeyEventArgs keyEvent)
        {
            return keyEvent.KeyModifiers.HasFlag(KeyModifiers.Shift);
        }

        public static bool IsShiftPressed(DragEventArgs args)
        {
            return args.KeyModifiers.HasFlag(KeyModifiers.Shift);
        }

        public static bool IsEscapePressed(KeyEventArgs keyEvent)
        {
            return keyEvent.Key == Key.Escape;
        }

        /// <summary>
        /// Both Key.Enter and Key.Return count as Enter.
        /// </summary>
        public static bool IsEnterPressed(KeyEventArgs keyEvent)
        {
            return keyEvent.Key == Key.Enter ||
                keyEvent.Key == Key.Return;
        }

        public static bool IsSpacebarPressed(KeyEventArgs keyEvent)
        {
            //KeyModifiers are not raised for Space key (https://github.com/AvaloniaUI/Avalonia/issues/10767)
            return keyEvent.Key == Key.Space;
        }
    }
}
