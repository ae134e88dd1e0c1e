/*
 * Returns a copy of a thickness with only its bottom replaced, keeping left, top and right.
 */
using Avalonia;

namespace AppUiFramework
{
    public static class ThicknessExtensions
    {
        public static Thickness WithBottom(this Thickness thickness, double bottom)
        {
            return new Thickness(thickness.Left, thickness.Top, thickness.Right, bottom);
        }
    }
}
