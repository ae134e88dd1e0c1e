/*
 * A table cell height of 25 pixels, visible only inside this assembly.
 */
namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        internal static class TableCell
        {
            internal const int Height = 25;
        }
    }
}
