/*
 * Opens a popup in a button's logical tree whenever the button is clicked and closes it again
 * after a set time. A click sets the nested popup's IsOpen, the popup's property-change override
 * starts its timer on open and stops it on close, and the timer's tick closes the popup.
 * TransientTime reads and writes the timer interval, which is three seconds unless changed.
 */
using System;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Threading;
using Avalonia.Interactivity;

using AppUiFramework.Exceptions;

namespace AppUiFramework.Controls
{
    public class ButtonTransientTooltip
    {
        public Popup Popup { get { return mPopup; } }
        public TimeSpan TransientTime
        {
            get { return mPopup.TransientTime; }
            set { mPopup.TransientTime = value; }
        }

        TransientPopup mPopup;
        Button mButton;
        readonly EventExceptionsCatcher mEventExceptionsCatcher = new EventExceptionsCatcher();

        public ButtonTransientTooltip(Button button)
        {
            mButton = button;
            // The popup is parented to the button before the click handler is set, so it sits in
            // the button's logical tree.
            mPopup = new TransientPopup();
            ((ISetLogicalParent)mPopup).SetParent(button);
            mEventExceptionsCatcher.SetClickEvent(mButton, Button_Click);
        }

        public void Dispose()
        {
            mPopup.Dispose();
            mEventExceptionsCatcher.UnsetClickEvent(mButton, Button_Click);
        }

        private void Button_Click(Object sender, RoutedEventArgs e)
        {
            // If the popup is already open, IsOpen does not change, so no property change fires
            // and the running timer is not restarted.
            mPopup.IsOpen = true;
        }

        private class TransientPopup : Popup
        {
            DispatcherTimer mTimer;
            internal TimeSpan TransientTime
            {
                get { return mTimer.Interval; }
                set { mTimer.Interval = value; }
            }

            internal TransientPopup()
            {
                mTimer = new DispatcherTimer(DispatcherPriority.Render) { Interval = TimeSpan.FromSeconds(3) };
                mTimer.Tick += Timer_Tick;
            }

            internal void Dispose()
            {
                IsOpen = false;
                mTimer.Stop();
            }

            private void Timer_Tick(object sender, EventArgs e)
            {
                // Closing here is what makes the popup transient, and the next click can open it
                // again.
                Dispose();
            }

            protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
            {
                base.OnPropertyChanged(change);
                if (change.Property != Popup.IsOpenProperty) return;

                if (change.GetNewValue<bool>())
                {
                    mTimer.Start();
                }
                else mTimer.Stop();
            }
        }
    }
}
