// Stand-in for PDFTron PDFNet, written for this project. It is NOT the real library and holds only
// what twelve.Utility's PdfNetHelper calls. The annotations of an FDF as objects: FdfAnnotations.cs.

using System;
using System.Text;

namespace pdftron.FDF
{
    /// <summary>
    /// an FDF (annotation) document, kept as its bytes
    /// </summary>
    /// <remarks>
    /// The stand-in does not parse FDF: the bytes given are the bytes saved. A document made with
    /// the parameterless constructor holds <see cref="EmptyFdf"/>, an FDF without annotations.
    /// </remarks>
    public class FDFDoc : IDisposable
    {
        /// <summary>
        /// text of an FDF file without annotations
        /// </summary>
        public const string EmptyFdf =
            "%FDF-1.2\n1 0 obj\n<< /FDF << /Annots [] >> >>\nendobj\ntrailer\n<< /Root 1 0 R >>\n%%EOF\n";

        /// <summary>
        /// the document's bytes; null once disposed
        /// </summary>
        byte[] _data;

        /// <summary>
        /// creates an FDF document without annotations
        /// </summary>
        public FDFDoc()
        {
            _data = Encoding.ASCII.GetBytes(EmptyFdf);
        }

        /// <summary>
        /// opens an FDF document from its bytes (copied)
        /// </summary>
        /// <param name="buffer"></param>
        public FDFDoc(byte[] buffer)
        {
            if (buffer == null) throw new ArgumentNullException(nameof(buffer));
            _data = (byte[])buffer.Clone();
        }

        /// <summary>
        /// saves the document
        /// </summary>
        /// <returns>a copy of the document's bytes</returns>
        public byte[] Save()
        {
            if (_data == null) throw new ObjectDisposedException(nameof(FDFDoc));
            return (byte[])_data.Clone();
        }

        /// <summary>
        /// releases the document; later calls of Save throw
        /// </summary>
        public void Dispose()
        {
            _data = null;
        }
    }
}
