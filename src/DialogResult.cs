/*
 * None is zero, so it is the default value of this type.
 */
namespace AppUiFramework
{
    public enum DialogResult
    {
        None = 0,
        Positive,
        Neutral,
        Negative
    }
}
