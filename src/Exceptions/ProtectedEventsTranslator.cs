/*
 * Gives events and observables handlers that do not throw. Each caller's handler is wrapped once,
 * and every registration of it shares that wrapper, which is counted and dropped when the count
 * falls to zero. Register and Unregister are the only places the count moves, and both run under a
 * lock on the dictionary, so attach and detach calls must come in pairs for the same handler. The
 * observable overloads also keep the subscriptions, subscribing on registration and disposing on
 * unregistration.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;

using Codice.Client.Common.Threading;

namespace AppUiFramework.Exceptions
{
    /// <summary>
    /// Register wraps a handler in one that hands any exception it throws to ExceptionsHandler,
    /// keeps the wrapper under the caller's handler and returns it to be attached. Unregister
    /// returns the kept wrapper to be detached, or null when there is none, and forgets it once
    /// every registration of the handler is undone.
    /// </summary>
    internal static class ProtectedEventsTranslator
    {
        internal static EventHandler TranslateAndRegister(
            ConcurrentDictionary<EventHandler, EventProtection> protections,
            EventHandler eventHandler)
        {
            // The factory only runs when the handler has no wrapper yet; otherwise the same
            // wrapper comes back, so a later detach with it removes what was attached. Example:
            // handler H added to two events gives Count 2 and one wrapper W; two unregistrations
            // each return W, and the second removes it.
            return Register(protections, eventHandler, () => new EventProtection(
                (sender, e) => Protect(() => eventHandler(sender, e)))).Handler;
        }

        internal static EventHandler TranslateAndUnregister(
            ConcurrentDictionary<EventHandler, EventProtection> protections,
            EventHandler eventHandler)
        {
            // Null when the handler was never registered, so detaching the result does nothing.
            return Unregister(protections, eventHandler)?.Handler;
        }

        internal static EventHandler<T> TranslateAndRegister<T>(
            ConcurrentDictionary<EventHandler<T>, EventProtection<T>> protections,
            EventHandler<T> eventHandler)
        {
            return Register(protections, eventHandler, () => new EventProtection<T>(
                (sender, e) => Protect(() => eventHandler(sender, e)))).Handler;
        }

        internal static EventHandler<T> TranslateAndUnregister<T>(
            ConcurrentDictionary<EventHandler<T>, EventProtection<T>> protections,
            EventHandler<T> eventHandler)
        {
            return Unregister(protections, eventHandler)?.Handler;
        }

        internal static CancelEventHandler TranslateAndRegister(
            ConcurrentDictionary<CancelEventHandler, CancelEventProtection> protections,
            CancelEventHandler eventHandler)
        {
            return Register(protections, eventHandler, () => new CancelEventProtection(
                (sender, e) => Protect(() => eventHandler(sender, e)))).Handler;
        }

        internal static CancelEventHandler TranslateAndUnregister(
            ConcurrentDictionary<CancelEventHandler, CancelEventProtection> protections,
            CancelEventHandler eventHandler)
        {
            return Unregister(protections, eventHandler)?.Handler;
        }

        internal static void TranslateAndRegister<T>(
            ConcurrentDictionary<Action<T>, ObservableProtection<T>> protections,
            IObservable<T> observable,
            Action<T> action)
        {
            // The outer lock keeps the count and the subscription list moving together; Register
            // takes the same lock again, which a Monitor allows on the same thread.
            lock (protections)
            {
                ObservableProtection<T> protection = Register(protections, action,
                    () => new ObservableProtection<T>(value => Protect(() => action(value))));

                protection.Subscriptions.Add(observable.Subscribe(protection.Handler));
            }
        }

        internal static void TranslateAndUnregister<T>(
            ConcurrentDictionary<Action<T>, ObservableProtection<T>> protections,
            Action<T> action)
        {
            lock (protections)
            {
                ObservableProtection<T> protection = Unregister(protections, action);
                if (protection == null)
                    return;

                // The latest subscription is disposed, whichever observable it came from, so each
                // unregistration undoes one registration.
                int last = protection.Subscriptions.Count - 1;
                protection.Subscriptions[last].Dispose();
                protection.Subscriptions.RemoveAt(last);
            }
        }

        static TProtection Register<THandler, TProtection>(
            ConcurrentDictionary<THandler, TProtection> protections,
            THandler handler,
            Func<TProtection> createProtection)
            where TProtection : Protection<THandler>
        {
            lock (protections)
            {
                TProtection protection = protections.GetOrAdd(handler, _ => createProtection());
                protection.Count++;
                return protection;
            }
        }

        static TProtection Unregister<THandler, TProtection>(
            ConcurrentDictionary<THandler, TProtection> protections,
            THandler handler)
            where TProtection : Protection<THandler>
        {
            lock (protections)
            {
                // A null key would make TryGetValue throw, so null is answered like an unknown
                // handler.
                if (handler == null || !protections.TryGetValue(handler, out TProtection protection))
                    return null;

                protection.Count--;
                // Removing the entry at zero makes the next registration build a fresh wrapper.
                if (protection.Count == 0)
                    protections.TryRemove(handler, out _);

                return protection;
            }
        }

        static void Protect(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                // The exception is reported and not rethrown, so the event source goes on to its
                // next handler.
                ExceptionsHandler.HandleException(ex);
            }
        }
    }
}
