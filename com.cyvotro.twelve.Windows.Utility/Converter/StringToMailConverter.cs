using System;
using System.Globalization;
using System.Windows.Data;

namespace com.cyvotro.twelve.Windows.Utility.Converter
{
    /// <summary>
    /// turns an e-mail address into a "mailto:" link
    /// </summary>
    public class StringToMailConverter : IValueConverter
    {
        /// <summary>
        /// builds the link "mailto:" + the trimmed address; a value that already starts with
        /// "mailto:" is returned as it is
        /// </summary>
        /// <param name="value">the e-mail address</param>
        /// <param name="targetType">Uri gives a Uri, anything else (or null) a string</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>null when the value is empty</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = (value as string)?.Trim();
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            var link = text.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) ? text : "mailto:" + text;
            return targetType == typeof(Uri) ? new Uri(link) : (object)link;
        }

        /// <summary>
        /// not supported (one-way converter)
        /// </summary>
        /// <exception cref="NotSupportedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
