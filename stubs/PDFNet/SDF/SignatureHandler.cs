// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.

namespace pdftron.SDF
{
    /// <summary>
    /// makes the digital signature of a document; the application derives from it
    /// </summary>
    /// <remarks>
    /// Used by pdftron.PDF.Tools.ToolManager when the user signs: Reset, then AppendData with the
    /// document's bytes, then CreateSignature; a null signature means signing failed.
    /// </remarks>
    public abstract class SignatureHandler
    {
        /// <summary>
        /// the name of the signature filter, e.g. "Adobe.PPKLite"
        /// </summary>
        /// <returns></returns>
        public abstract string GetName();

        /// <summary>
        /// adds bytes to those to sign; may be called several times
        /// </summary>
        /// <param name="data"></param>
        public abstract void AppendData(byte[] data);

        /// <summary>
        /// forgets the bytes appended so far
        /// </summary>
        /// <returns>true when the handler is ready for a new signature</returns>
        public abstract bool Reset();

        /// <summary>
        /// signs the bytes appended since the last Reset
        /// </summary>
        /// <returns>the encoded signature (e.g. detached CMS), or null on failure</returns>
        public abstract byte[] CreateSignature();
    }
}
