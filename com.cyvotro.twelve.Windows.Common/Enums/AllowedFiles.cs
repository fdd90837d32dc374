namespace com.cyvotro.twelve.Windows.Common.Enums
{
    /// <summary>
    /// Created a new enum type to maintain the file type Jpeg, Bmp, Gif, Png, Tiff, Pdf.
    /// </summary>
    public enum AllowedFiles
    {
        /// <summary>
        /// Order sets the underlying values, so reordering changes any stored numbers.
        /// </summary>
        Bmp,
        Jpeg,
        Gif,
        Tiff,
        Png,
        Pdf,
        Unknown
    }
}
