/*
 * Two value converters that produce bools for bindings. One turns a count into true when it is two
 * or more. The other negates a bool and falls back to a configurable default for any other input.
 */
using System;
using System.Globalization;

using Avalonia.Data;
using Avalonia.Data.Converters;

namespace AppUiFramework
{
    class CollapseIfSingleOverloadConverter : IValueConverter
    {
        /// <summary>
        /// Single shared instance; the converter holds no state.
        /// </summary>
        public static CollapseIfSingleOverloadConverter Instance { get; } =
            new CollapseIfSingleOverloadConverter();

        public object Convert(
            object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int; e.g. 1 gives false, and 2 or 5 give true.
            return (int)value >= 2;
        }

        public object ConvertBack(
            object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    class InverseBooleanValueConverter : IValueConverter
    {
        public bool Default { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any non-bool input, including null, gives Default here, while ConvertBack gives its
            // negation instead.
            return value is bool ? !(bool)value : Default;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool ? !(bool)value : !Default;
        }
    }
}
