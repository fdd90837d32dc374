using System;
using System.Globalization;
using System.Windows.Data;

namespace com.cyvotro.twelve.Windows.Utility.Converter
{
    /// <summary>
    /// shows image bytes (an icon or a portrait from the store) as an image
    /// </summary>
    public class ByteArrayToImageSource : IValueConverter
    {
        /// <summary>
        /// the image of the bytes; null for no bytes
        /// </summary>
        /// <param name="value">byte[]</param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Utility.Convert.ToImageSource(value as byte[]);
        }

        /// <summary>
        /// not supported: images are not turned back into bytes
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
