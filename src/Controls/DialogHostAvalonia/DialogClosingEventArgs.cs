using System;

namespace AppUiFramework.Controls.DialogHostAvalonia
{
    public delegate void DialogClosingEventHandler(object sender, DialogClosingEventArgs e);

    public class DialogClosingEventArgs : EventArgs
    {
        public DialogSession Session { get; }

        public object Parameter { get; }

        internal DialogClosingEventArgs(DialogSession session, object parameter)
        {
            Session = session;
            Parameter = parameter;
        }
    }
}
