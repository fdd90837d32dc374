// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.

namespace pdftron.SDF
{
    /// <summary>
    /// holds the save options; the stand-in keeps no low-level document of its own
    /// </summary>
    public class SDFDoc
    {
        /// <summary>
        /// not created by callers
        /// </summary>
        SDFDoc()
        {
        }

        /// <summary>
        /// how a document is saved; the stand-in writes the same bytes for every option
        /// </summary>
        public enum SaveOptions
        {
            /// <summary>
            /// a full save readable by older readers
            /// </summary>
            e_compatibility = 32
        }
    }
}
