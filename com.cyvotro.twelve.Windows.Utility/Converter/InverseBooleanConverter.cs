using System;
using System.Globalization;
using System.Windows.Data;

namespace com.cyvotro.twelve.Windows.Utility.Converter
{
    /// <summary>
    /// negates a boolean, both ways; null (for example an indeterminate IsChecked) counts as false
    /// </summary>
    public class InverseBooleanConverter : IValueConverter
    {
        /// <summary>
        /// gives true for false or null, false for true
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value as bool? ?? false);
        }

        /// <summary>
        /// gives true for false or null, false for true
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value as bool? ?? false);
        }
    }
}
