/*
 * Spacing constants and Thickness presets built from Default, 5 pixels. Each one-sided preset puts
 * 5 on that side only. DefaultHorizontal gives 5 on left and right, DefaultVertical 5 on top and
 * bottom, and DefaultAll 5 on every side. DialogButtonsMargin is 0 left, 10 top, 20 right and 20
 * bottom. Thickness is a struct, so each use gets a copy.
 */
using Avalonia;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class Margin
        {
            public const int Default = 5;
            public const int DefaultDialogMargin = 20;
            public const int DefaultComponentVerticalSpacing = 10;

            public static readonly Thickness DialogButtonsMargin = new Thickness(0, 10, 20, 20);

            public static readonly Thickness DefaultLeft = new Thickness(left: Default, top: 0, right: 0, bottom: 0);
            public static readonly Thickness DefaultTop = new Thickness(left: 0, top: Default, right: 0, bottom: 0);
            public static readonly Thickness DefaultRight = new Thickness(left: 0, top: 0, right: Default, bottom: 0);
            public static readonly Thickness DefaultBottom = new Thickness(left: 0, top: 0, right: 0, bottom: Default);
            public static readonly Thickness DefaultHorizontal = new Thickness(horizontal: Default, vertical: 0);
            public static readonly Thickness DefaultVertical = new Thickness(horizontal: 0, vertical: Default);
            public static readonly Thickness DefaultAll = new Thickness(Default);
            public static readonly Thickness DefaultTopRight = new Thickness(left: 0, top: Default, right: Default, bottom: 0);
        }
    }
}
