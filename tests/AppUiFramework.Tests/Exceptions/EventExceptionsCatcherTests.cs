/*
 * Tests EventExceptionsCatcher, which attaches click handlers and text observers so that an
 * exception from one does not stop the others or reach the code that raised the event. Each Set
 * call is paired with an Unset call that detaches the handler from that one source only. The
 * catcher is a field, and xUnit builds a new test class instance per test, so each test gets its
 * own catcher.
 */
using System;
using System.Collections.Generic;

using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using Xunit;

using AppUiFramework.Exceptions;

namespace AppUiFramework.Tests.Exceptions
{
    public class EventExceptionsCatcherTests
    {
        [AvaloniaFact]
        public void ThrowingHandlerIsCaughtAndTheNextOneStillRuns()
        {
            Button button = new Button();
            List<string> calls = new List<string>();

            mCatcher.SetClickEvent(button, (sender, e) =>
            {
                calls.Add("first");
                throw new InvalidOperationException("handler failed");
            });
            mCatcher.SetClickEvent(button, (sender, e) => calls.Add("second"));

            // The first handler throws, yet RaiseEvent returns normally and the second handler
            // still runs.
            button.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

            Assert.Equal(new[] { "first", "second" }, calls);
        }

        [AvaloniaFact]
        public void UnsetDetachesAHandlerSetOnSeveralSources()
        {
            Button first = new Button();
            Button second = new Button();
            int calls = 0;
            EventHandler<RoutedEventArgs> handler = (sender, e) => calls++;

            mCatcher.SetClickEvent(first, handler);
            // The same delegate is attached to two buttons.
            mCatcher.SetClickEvent(second, handler);

            // Detaching it from the first button leaves it on the second, so only one call is
            // counted.
            mCatcher.UnsetClickEvent(first, handler);
            first.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            second.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

            Assert.Equal(1, calls);

            mCatcher.UnsetClickEvent(second, handler);
            second.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

            Assert.Equal(1, calls);
        }

        [AvaloniaFact]
        public void ObservedTextIsProtectedUntilUnset()
        {
            TextBox textBox = new TextBox();
            List<string> texts = new List<string>();
            Action<string> action = text =>
            {
                texts.Add(text);
                throw new InvalidOperationException("action failed");
            };

            // Subscribing reports the current Text, null, at once, which is the first entry in
            // texts.
            mCatcher.SetObservableTextProperty(textBox, action);
            textBox.Text = "typed";
            // The action threw on "typed" without stopping the assignment; after Unset, "after
            // unset" is not reported.
            mCatcher.UnsetObservableTextProperty(textBox, action);
            textBox.Text = "after unset";

            Assert.Equal(new[] { null, "typed" }, texts);
        }

        readonly EventExceptionsCatcher mCatcher = new EventExceptionsCatcher();
    }
}
