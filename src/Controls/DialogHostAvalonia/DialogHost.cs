/*
 * Show starts a session, puts the content in place, sets IsOpen and returns a task that completes
 * when the session closes. Closing always goes through the session, whether the caller closes it
 * or the overlay is clicked. The session's callback clears the host's state and completes the
 * task.
 */
using System.Threading.Tasks;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;

namespace AppUiFramework.Controls.DialogHostAvalonia
{
    /// <summary>
    /// Shows its Content and, while a dialog is open, the dialog over it on a dimming overlay
    /// (DialogHost.axaml). A click on the overlay closes the dialog when CloseOnClickAway.
    /// </summary>
    public class DialogHost : ContentControl
    {
        public static readonly StyledProperty<bool> IsOpenProperty =
            AvaloniaProperty.Register<DialogHost, bool>(nameof(IsOpen));

        public static readonly StyledProperty<object> DialogContentProperty =
            AvaloniaProperty.Register<DialogHost, object>(nameof(DialogContent));

        public bool IsOpen
        {
            get { return GetValue(IsOpenProperty); }
            // The setters are private, so IsOpen and DialogContent change only through Show and
            // the session it creates.
            private set { SetValue(IsOpenProperty, value); }
        }

        public object DialogContent
        {
            get { return GetValue(DialogContentProperty); }
            private set { SetValue(DialogContentProperty, value); }
        }

        public bool CloseOnClickAway { get; set; }

        public DialogSession CurrentSession { get; private set; }

        internal Task<object> Show(
            object content,
            DialogOpenedEventHandler opened,
            DialogClosingEventHandler closing)
        {
            TaskCompletionSource<object> result = new TaskCompletionSource<object>();

            // The closing handler runs while the content is still shown. State is reset next, and
            // the result is set last, so continuations already see the host closed. DialogSession
            // runs this callback at most once, so SetResult is never reached twice.
            CurrentSession = new DialogSession(parameter =>
            {
                closing?.Invoke(this, new DialogClosingEventArgs());

                CurrentSession = null;
                IsOpen = false;
                DialogContent = null;
                result.SetResult(parameter);
            });

            DialogContent = content;
            IsOpen = true;
            opened?.Invoke(this, new DialogOpenedEventArgs());

            return result.Task;
        }

        protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
        {
            base.OnApplyTemplate(e);

            // Hooks the overlay from the applied template; the template needs a control named by
            // OVERLAY_PART.
            e.NameScope.Find<Control>(OVERLAY_PART).PointerPressed += Overlay_PointerPressed;
        }

        void Overlay_PointerPressed(object sender, PointerPressedEventArgs e)
        {
            if (!CloseOnClickAway || CurrentSession == null)
                return;

            // Closing with null makes ShowDialogSync return the default of its type. Marking the
            // press handled keeps it from reaching anything further up.
            CurrentSession.Close(null);
            e.Handled = true;
        }

        const string OVERLAY_PART = "PART_Overlay";
    }
}
