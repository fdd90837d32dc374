// Stand-in for PDFTron PDFNet, written for this project. It is NOT the real library and holds only
// what twelve.Utility's PdfNetHelper calls.
//
// How a document is kept: as two byte arrays, the document's own bytes (taken as given, never
// parsed or checked) and its annotations as FDF bytes (or none). Merging an FDF replaces the
// annotations as a whole with the FDF given; extracting gives them back unchanged, or an FDF
// without annotations (FDFDoc.EmptyFdf) when the document has none.
//
// Container format written by Save when the document has annotations (own format of this
// stand-in, not a PDF feature):
//
//     <document bytes> "\n%twelve-stand-in-fdf:" <Base64 of the FDF bytes> ":" <N> "\n"
//
// N is the count of document bytes, in decimal ASCII. The added part is one PDF comment line after
// the document's %%EOF. Opening bytes that end in such a line, with N equal to the position where
// the line starts and valid Base64, splits them back into document and annotations; any other bytes
// are taken whole as the document, without annotations. A document without annotations is saved as
// its bytes unchanged, so a PDF file round-trips byte for byte.

using System;
using System.Globalization;
using System.Text;

using pdftron.FDF;

namespace pdftron.PDF
{
    /// <summary>
    /// a PDF document held in memory
    /// </summary>
    public class PDFDoc : IDisposable
    {
        /// <summary>
        /// start of the line that carries the annotations in a saved document
        /// </summary>
        const string Marker = "\n%twelve-stand-in-fdf:";

        /// <summary>
        /// the document's own bytes, without annotations; null once disposed
        /// </summary>
        byte[] _document;

        /// <summary>
        /// the annotations as FDF bytes; null when there are none
        /// </summary>
        byte[] _annotations;

        /// <summary>
        /// opens a document from bytes, as written by <see cref="Save"/> or as a plain PDF file
        /// </summary>
        /// <param name="buffer"></param>
        public PDFDoc(byte[] buffer)
        {
            if (buffer == null) throw new ArgumentNullException(nameof(buffer));
            if (!TrySplit(buffer, out _document, out _annotations))
            {
                _document = (byte[])buffer.Clone();
                _annotations = null;
            }
        }

        /// <summary>
        /// extracts the annotations
        /// </summary>
        /// <returns>the annotations last merged or loaded, or an FDF without annotations</returns>
        public FDFDoc FDFExtract()
        {
            CheckOpen();
            return _annotations == null ? new FDFDoc() : new FDFDoc(_annotations);
        }

        /// <summary>
        /// merges annotations into the document, replacing those it has
        /// </summary>
        /// <param name="fdf"></param>
        public void FDFMerge(FDFDoc fdf)
        {
            if (fdf == null) throw new ArgumentNullException(nameof(fdf));
            CheckOpen();
            _annotations = fdf.Save();
        }

        /// <summary>
        /// removes all annotations from the document
        /// </summary>
        public void RemoveAnnotations()
        {
            CheckOpen();
            _annotations = null;
        }

        /// <summary>
        /// saves the document with its annotations
        /// </summary>
        /// <returns>the document's bytes, followed by the annotation line when it has annotations</returns>
        public byte[] Save()
        {
            CheckOpen();
            if (_annotations == null) return (byte[])_document.Clone();

            var line = Encoding.ASCII.GetBytes(Marker + Convert.ToBase64String(_annotations) + ":"
                + _document.Length.ToString(CultureInfo.InvariantCulture) + "\n");
            var result = new byte[_document.Length + line.Length];
            Buffer.BlockCopy(_document, 0, result, 0, _document.Length);
            Buffer.BlockCopy(line, 0, result, _document.Length, line.Length);
            return result;
        }

        /// <summary>
        /// releases the document; later calls throw ObjectDisposedException
        /// </summary>
        public void Dispose()
        {
            _document = null;
            _annotations = null;
        }

        /// <summary>
        /// throws when the document is disposed
        /// </summary>
        void CheckOpen()
        {
            if (_document == null) throw new ObjectDisposedException(nameof(PDFDoc));
        }

        /// <summary>
        /// splits saved bytes into document and annotations when they end in an annotation line
        /// </summary>
        /// <param name="data"></param>
        /// <param name="document"></param>
        /// <param name="annotations"></param>
        /// <returns>false when the bytes have no valid annotation line</returns>
        static bool TrySplit(byte[] data, out byte[] document, out byte[] annotations)
        {
            document = null;
            annotations = null;
            if (data.Length == 0 || data[data.Length - 1] != (byte)'\n') return false;

            // The annotation line is the last line: it starts at the last '\n' before the final one.
            var start = Array.LastIndexOf(data, (byte)'\n', data.Length - 2 < 0 ? 0 : data.Length - 2);
            if (start < 0 || !StartsWith(data, start, Encoding.ASCII.GetBytes(Marker))) return false;

            var from = start + Marker.Length;
            // The line holds Base64 and digits only, so reading it as ASCII is exact.
            var line = Encoding.ASCII.GetString(data, from, data.Length - 1 - from);
            var colon = line.LastIndexOf(':');
            if (colon < 0) return false;

            int length;
            if (!int.TryParse(line.Substring(colon + 1), NumberStyles.None, CultureInfo.InvariantCulture, out length)
                || length != start)
                return false;

            try
            {
                annotations = Convert.FromBase64String(line.Substring(0, colon));
            }
            catch (FormatException)
            {
                annotations = null;
                return false;
            }

            document = new byte[start];
            Buffer.BlockCopy(data, 0, document, 0, start);
            return true;
        }

        /// <summary>
        /// tells whether a byte pattern occurs at a position
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        static bool StartsWith(byte[] data, int index, byte[] pattern)
        {
            if (index + pattern.Length > data.Length) return false;
            for (var i = 0; i < pattern.Length; i++)
            {
                if (data[index + i] != pattern[i]) return false;
            }
            return true;
        }
    }
}
