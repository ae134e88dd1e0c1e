/*
 * Icon a message box can show, with None for no icon.
 */
namespace AppUiFramework
{
    public enum MessageBoxIcon
    {
        None,
        Error,
        Question,
        Warning,
        Information
    }
}
