using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;

namespace com.cyvotro.twelve.Windows.Utility.Converter
{
    /// <summary>
    /// turns a phone number as written ("+41 (0)44 123 45 67") into a "tel:" link ("tel:+41441234567")
    /// </summary>
    public class StringToPhoneConverter : IValueConverter
    {
        /// <summary>
        /// builds the link: a leading "+" and the digits are kept, "(0)" and all other characters
        /// are dropped; a value that already starts with "tel:" is returned as it is
        /// </summary>
        /// <param name="value">the phone number</param>
        /// <param name="targetType">Uri gives a Uri, anything else (or null) a string</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>null when the value is empty or holds no digit</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = (value as string)?.Trim();
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            string link;
            if (text.StartsWith("tel:", StringComparison.OrdinalIgnoreCase))
            {
                link = text;
            }
            else
            {
                var number = new StringBuilder();
                foreach (var c in text.Replace("(0)", string.Empty))
                {
                    if ((c >= '0' && c <= '9') || (c == '+' && number.Length == 0))
                    {
                        number.Append(c);
                    }
                }
                if (number.ToString().TrimStart('+').Length == 0)
                {
                    return null;
                }
                link = "tel:" + number;
            }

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
