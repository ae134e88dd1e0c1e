using System;
using System.Linq;

using Avalonia;
using Avalonia.Controls;

namespace AppUiFramework.Controls
{
    /// <summary>
    /// A text block that shows its whole text as a tooltip while the text is trimmed.
    /// </summary>
    public class TextBlockAutoTooltip : TextBlock
    {
        protected override Type StyleKeyOverride => typeof(TextBlock);

        protected override Size ArrangeOverride(Size finalSize)
        {
            Size result = base.ArrangeOverride(finalSize);
            SetTooltipWhenTrimmed(this);
            return result;
        }

        internal static void SetTooltipWhenTrimmed(TextBlock textBlock)
        {
            ToolTip.SetTip(textBlock,
                textBlock.TextLayout.TextLines.Any(line => line.HasCollapsed) ? textBlock.Text : null);
        }
    }
}
