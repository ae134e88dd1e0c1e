/*
 * Holds the protected EventHandler<T> that stands for a caller's generic handler.
 */
using System;

namespace AppUiFramework.Exceptions
{
    public class EventProtection<T> : Protection<EventHandler<T>>
    {
        internal EventProtection(EventHandler<T> handler)
            : base(handler)
        {
        }
    }
}
