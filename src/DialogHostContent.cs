/*
 * A bordered panel shown as modal content in a DialogHost that hands back a typed result.
 * ShowDialog sets the host's click-away behaviour, then blocks in ShowDialogSync, passing handlers
 * for the open and close events. Close ends the host's current session with a result, and Escape
 * closes it with the default value. When the dialog opens, focus moves onto the panel, and
 * subclasses hook the OnDialogOpened and OnDialogClosed virtuals.
 */
using System;

using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Threading;

using AppUiFramework.Controls.DialogHostAvalonia;
using AppUiFramework.Theme;

namespace AppUiFramework
{
    public class DialogHostContent<TResult> : Border
    {
        public DialogHostContent(DialogHost host)
        {
            mHost = host ?? throw new ArgumentNullException(nameof(host));
            Background = ThemeBrushes.GetBrush(ThemeBrushes.Name.ControlBackgroundBrush);
        }

        public TResult ShowDialog(bool closeOnClickAway = true)
        {
            mHost.CloseOnClickAway = closeOnClickAway;

            return this.ShowDialogSync<TResult>(
                mHost, DialogOpened, DialogClosed);
        }

        public void Close()
        {
            Close(default);
        }

        public void Close(TResult result)
        {
            // With no open session CurrentSession is null, so the call does nothing.
            mHost.CurrentSession?.Close(result);
        }

        void DialogOpened(object sender, DialogOpenedEventArgs e)
        {
            // The focus change is posted at Input priority instead of running inside the opened
            // handler. Focusable is turned on only for the Focus call and then reset.
            Dispatcher.UIThread.Post(() =>
            {
                Focusable = true;
                Focus();
                Focusable = false;
            }, DispatcherPriority.Input);

            OnDialogOpened(sender, e);
        }

        void DialogClosed(object sender, DialogClosingEventArgs e)
        {
            OnDialogClosed(sender, e);
        }

        protected virtual void OnDialogOpened(object sender, DialogOpenedEventArgs e) { }
        protected virtual void OnDialogClosed(object sender, DialogClosingEventArgs e) { }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Only Escape closes the dialog. Close() passes default(TResult), for example null for
            // a reference type or false for bool.
            if (e.Key != Key.Escape)
                return;

            Close();
        }

        readonly DialogHost mHost;
    }
}
