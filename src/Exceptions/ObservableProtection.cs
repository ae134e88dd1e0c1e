using System;
using System.Collections.Generic;

namespace AppUiFramework.Exceptions
{
    /// <summary>
    /// Also keeps the subscriptions of the protected action, one for each registration.
    /// </summary>
    public class ObservableProtection<T> : Protection<Action<T>>
    {
        internal List<IDisposable> Subscriptions { get; } = new List<IDisposable>();

        internal ObservableProtection(Action<T> handler)
            : base(handler)
        {
        }
    }
}
