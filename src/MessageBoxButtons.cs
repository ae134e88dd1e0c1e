/*
 * Button sets a message box can show, one value per combination.
 */
namespace AppUiFramework
{
    public enum MessageBoxButtons
    {
        OK,
        OKCancel,
        YesNoCancel,
        YesNo
    }
}
