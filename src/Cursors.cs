/*
 * Holds one shared hand cursor that controls can assign instead of each creating their own.
 */
using Avalonia.Input;

namespace AppUiFramework
{
    public static class Cursors
    {
        public static readonly Cursor Hand = new Cursor(StandardCursorType.Hand);
    }
}
