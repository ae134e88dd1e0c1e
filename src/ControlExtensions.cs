using System.Threading.Tasks;

using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Threading;
using Avalonia.VisualTree;

namespace Avalonia.Controls
{
    public static class ControlExtensions
    {
        /// <summary>
        /// A template cell of a TreeDataGrid keeps the size it measured; this makes the cell that
        /// holds the control measure again after its content changed size.
        /// </summary>
        public static void InvalidateParentTreeDataGridTemplaceCellsMeasure(this Control control)
        {
            control.FindAncestorOfType<TreeDataGridTemplateCell>()?.InvalidateMeasure();
        }

        /// <summary>
        /// Focuses the element once the input being handled now is done.
        /// </summary>
        public static Task FocusAsync(this InputElement element)
        {
            return Dispatcher.UIThread.InvokeAsync(() => element.Focus()).GetTask();
        }
    }
}
