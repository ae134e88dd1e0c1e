/*
 * Holds the protected EventHandler that stands for a caller's handler.
 */
using System;

namespace AppUiFramework.Exceptions
{
    public class EventProtection : Protection<EventHandler>
    {
        internal EventProtection(EventHandler handler)
            : base(handler)
        {
        }
    }
}
