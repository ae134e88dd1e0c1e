/*
 * Bit flags for selecting a row; values combine with bitwise OR.
 */
using System;

namespace AppUiFramework.Testing
{
    [Flags]
    public enum SelectRowOptions
    {
        None = 0,

        NoCheckIfSelected = 1 << 0
    }
}
