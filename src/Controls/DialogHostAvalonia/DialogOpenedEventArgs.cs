using System;

namespace AppUiFramework.Controls.DialogHostAvalonia
{
    public delegate void DialogOpenedEventHandler(object sender, DialogOpenedEventArgs e);

    public class DialogOpenedEventArgs : EventArgs
    {
        public DialogSession Session { get; }

        internal DialogOpenedEventArgs(DialogSession session)
        {
            Session = session;
        }
    }
}
