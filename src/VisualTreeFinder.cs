/*
 * Declares a public class with only an empty constructor.
 */
using Avalonia;
using Avalonia.Controls;


namespace AppUiFramework
{
    public class VisualTreeFinder
    {
        public VisualTreeFinder()
        {
        }
    }
}
