/*
 * Small pointer helpers. IsCtrlOrCmdPressed also accepts Meta when PlatformIdentifier.IsMac
 * reports true; otherwise it checks only Control.
 */
using Avalonia.Input;

namespace AppUiFramework
{
    public static class MouseEvents
    {
        public static bool IsRightButtonPressed(PointerPoint pointerPoint)
        {
            return pointerPoint.Properties.IsRightButtonPressed;
        }

        public static bool IsCtrlOrCmdPressed(PointerEventArgs e)
        {
            if (Codice.Utils.PlatformIdentifier.IsMac() && e.KeyModifiers.HasFlag(KeyModifiers.Meta))
                return true;

            return e.KeyModifiers.HasFlag(KeyModifiers.Control);
        }
    }
}
