using System;
using System.IO;
using System.Linq;
using com.cyvotro.twelve.Windows.Common.Enums;

namespace com.cyvotro.twelve.Windows.App.Services
{
    /// <summary>
    /// Reads and checks the files a user adds to an agenda item: PDF and the image formats of
    /// <see cref="AllowedFiles"/>; anything else is <see cref="AllowedFiles.Unknown"/>.
    /// </summary>
    public static class FileUploadService
    {
        /// <summary>
        /// The content of the file.
        /// </summary>
        public static byte[] UploadFile(string filePath)
        {
            return File.ReadAllBytes(filePath);
        }

        /// <summary>
        /// The format the file's extension names.
        /// </summary>
        public static AllowedFiles GetImageFormatByExtension(string fileName)
        {
            switch ((Path.GetExtension(fileName) ?? string.Empty).ToLowerInvariant())
            {
                case ".bmp": return AllowedFiles.Bmp;
                case ".jpg":
                case ".jpeg": return AllowedFiles.Jpeg;
                case ".gif": return AllowedFiles.Gif;
                case ".tif":
                case ".tiff": return AllowedFiles.Tiff;
                case ".png": return AllowedFiles.Png;
                case ".pdf": return AllowedFiles.Pdf;
                default: return AllowedFiles.Unknown;
            }
        }

        /// <summary>
        /// The format the content's first bytes (its signature) show.
        /// </summary>
        public static AllowedFiles GetImageFormatByContent(byte[] data)
        {
            if (data == null) return AllowedFiles.Unknown;
            if (StartsWith(data, 0x42, 0x4D)) return AllowedFiles.Bmp;
            if (StartsWith(data, 0xFF, 0xD8, 0xFF)) return AllowedFiles.Jpeg;
            if (StartsWith(data, 0x47, 0x49, 0x46, 0x38)) return AllowedFiles.Gif;
            if (StartsWith(data, 0x49, 0x49, 0x2A, 0x00) || StartsWith(data, 0x4D, 0x4D, 0x00, 0x2A)) return AllowedFiles.Tiff;
            if (StartsWith(data, 0x89, 0x50, 0x4E, 0x47)) return AllowedFiles.Png;
            if (StartsWith(data, 0x25, 0x50, 0x44, 0x46)) return AllowedFiles.Pdf;
            return AllowedFiles.Unknown;
        }

        private static bool StartsWith(byte[] data, params byte[] signature)
        {
            return data.Length >= signature.Length && signature.Select((b, i) => data[i] == b).All(same => same);
        }
    }
}
