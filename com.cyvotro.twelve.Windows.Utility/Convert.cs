using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace com.cyvotro.twelve.Windows.Utility
{
    /// <summary>
    /// conversions for the user interface
    /// </summary>
    /// <remarks>
    /// Internal (visible to twelve.App): a public type of this name would make Convert ambiguous
    /// with System.Convert in every file of the other parts that imports both namespaces. Inside
    /// this namespace Convert names this class, not System.Convert.
    /// </remarks>
    internal static class Convert
    {
        /// <summary>
        /// decodes image bytes (PNG, JPEG, BMP, GIF, TIFF...) into a frozen image, usable on any thread
        /// </summary>
        /// <param name="data"></param>
        /// <returns>null when data is null or empty</returns>
        public static ImageSource ToImageSource(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return null;
            }

            using (var stream = new MemoryStream(data))
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }
    }
}
