/*
 * Style-class names for change, question and comment styles in the merge request window; selectors
 * must use the same strings.
 */
namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class MergeRequestWindowStyle
        {
            public static class Classes
            {
                public const string Change = "crChange";
                public const string Question = "crQuestion";
                public const string Comment = "crComment";
            }
        }
    }
}
