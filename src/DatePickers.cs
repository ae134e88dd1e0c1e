/*
 * Creates a CalendarDatePicker with its height fixed at DEFAULT_HEIGHT, 32 pixels, leaving
 * everything else at its defaults.
 */
using Avalonia.Controls;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class DatePickers
        {
            public const int DEFAULT_HEIGHT = 32;

            public static CalendarDatePicker CreateDatePicker()
            {
                CalendarDatePicker result = new CalendarDatePicker();
                result.Height = DEFAULT_HEIGHT;
                return result;
            }
        }
    }
}
