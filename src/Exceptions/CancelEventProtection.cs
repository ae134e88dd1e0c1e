/*
 * Holds the protected CancelEventHandler that stands for a caller's handler.
 */
using System.ComponentModel;

namespace AppUiFramework.Exceptions
{
    public class CancelEventProtection : Protection<CancelEventHandler>
    {
        internal CancelEventProtection(CancelEventHandler handler)
            : base(handler)
        {
        }
    }
}
