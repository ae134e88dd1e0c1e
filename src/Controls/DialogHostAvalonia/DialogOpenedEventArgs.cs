/*
 * Handler type and empty arguments that DialogHost raises right after a dialog opens.
 */
using System;

namespace AppUiFramework.Controls.DialogHostAvalonia
{
    public delegate void DialogOpenedEventHandler(object sender, DialogOpenedEventArgs e);

    public class DialogOpenedEventArgs : EventArgs
    {
    }
}
