/*
 * Handler type and empty arguments that DialogHost raises just before a dialog closes.
 */
using System;

namespace AppUiFramework.Controls.DialogHostAvalonia
{
    public delegate void DialogClosingEventHandler(object sender, DialogClosingEventArgs e);

    public class DialogClosingEventArgs : EventArgs
    {
    }
}
