using System;

using Avalonia;
using Avalonia.Controls;

namespace AppUiFramework.Controls
{
    /// <summary>
    /// A selectable text block that shows its whole text as a tooltip while the text is trimmed.
    /// </summary>
    public class SeletableTextBlockAutoTooltip : SelectableTextBlock
    {
        protected override Type StyleKeyOverride => typeof(SelectableTextBlock);

        protected override Size ArrangeOverride(Size finalSize)
        {
            Size result = base.ArrangeOverride(finalSize);
            TextBlockAutoTooltip.SetTooltipWhenTrimmed(this);
            return result;
        }
    }
}
