/*
 * Wraps a control as an Expander's content, and can add the link style class to an existing
 * expander. The class has no effect until a style selector matches it.
 */
using Avalonia.Collections;

using Avalonia.Controls;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class Expanders
        {
            public static class Classes
            {
                public const string Link = "link";
            }

            public static Expander CreateExpander(Control content)
            {
                Expander result = new Expander();
                result.Content = content;
                return result;
            }

            public static void AddLinkClass(Expander expander)
            {
                expander.Classes.Add(Classes.Link);
            }
        }
    }
}
