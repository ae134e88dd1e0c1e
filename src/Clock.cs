using System;
using System.Reactive.Disposables;

using Avalonia.Controls;

namespace AppUiFramework
{
    /// <summary>
    /// Tells each subscriber, once a frame of the top level, the time elapsed since its first
    /// frame, until the subscription is disposed.
    /// </summary>
    public class Clock : IObservable<TimeSpan>
    {
        public Clock(TopLevel topLevel)
        {
            mTopLevel = topLevel;
        }

        public IDisposable Subscribe(IObserver<TimeSpan> observer)
        {
            BooleanDisposable subscription = new BooleanDisposable();
            TimeSpan? start = null;
            Action<TimeSpan> onFrame = null;

            onFrame = time =>
            {
                if (subscription.IsDisposed)
                    return;

                start ??= time;
                observer.OnNext(time - start.Value);

                if (!subscription.IsDisposed)
                    mTopLevel.RequestAnimationFrame(onFrame);
            };

            mTopLevel.RequestAnimationFrame(onFrame);
            return subscription;
        }

        readonly TopLevel mTopLevel;
    }
}
