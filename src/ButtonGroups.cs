/*
 * Returns a new, unconfigured ButtonGroup for callers to fill.
 */
using AppUiFramework.Controls;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class ButtonGroups
        {
            public static ButtonGroup CreateButtonGroup()
            {
                return new ButtonGroup();
            }
        }
    }
}
