/*
 * Applies a single style class to a ListBoxItem. Classes.Replace swaps out the item's existing
 * style classes, so each setter leaves only its own class: calling SetFlatClass after
 * SetNoHoverHighlightClass leaves just flat.
 */
using System.Collections.Generic;

using Avalonia.Controls;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class ListBoxItems
        {
            static class Classes
            {
                public const string Flat = "flat";
                public const string NoHoverHighlight = "noHoverHighlight";
            }

            public static void SetFlatClass(ListBoxItem listBoxItem)
            {
                listBoxItem.Classes.Replace(new List<string> { Classes.Flat });
            }

            public static void SetNoHoverHighlightClass(ListBoxItem listBoxItem)
            {
                listBoxItem.Classes.Replace(new List<string> { Classes.NoHoverHighlight });
            }
        }
    }
}
