using System;
using System.IO;
using System.Text;

using pdftron;
using pdftron.FDF;
using pdftron.PDF;

namespace com.cyvotro.twelve.Windows.Utility
{
    /// <summary>
    /// PDF operations of the application: open, merge and extract annotations (FDF), save
    /// </summary>
    /// <remarks>
    /// Built against the PDFNet stand-in in stubs/PDFNet, which keeps a document's bytes and its
    /// annotations as FDF bytes and does not render, parse or convert anything.
    /// </remarks>
    public class PdfNetHelper
    {
        /// <summary>
        /// starts PDFNet when it is not running
        /// </summary>
        public PdfNetHelper()
        {
            PDFNet.Initialize();
        }

        /// <summary>
        /// opens a document from its bytes; the caller disposes it
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public PDFDoc GetPdfDoc(byte[] data)
        {
            return new PDFDoc(data);
        }

        /// <summary>
        /// merges annotations (FDF bytes) into a document
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="fdf"></param>
        public void MergeFdf(PDFDoc doc, byte[] fdf)
        {
            using (var fdfDoc = new FDFDoc(fdf))
            {
                doc.FDFMerge(fdfDoc);
            }
        }

        /// <summary>
        /// extracts a document's annotations
        /// </summary>
        /// <param name="doc"></param>
        /// <returns>FDF bytes, never null: a document without annotations gives an FDF without annotations</returns>
        public byte[] ExtractFdf(PDFDoc doc)
        {
            using (var fdfDoc = doc.FDFExtract())
            {
                return fdfDoc.Save();
            }
        }

        /// <summary>
        /// saves a document with its annotations
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public byte[] Save(PDFDoc doc)
        {
            return doc.Save();
        }

        /// <summary>
        /// saves a document without its annotations; the document itself keeps them
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public byte[] SaveWithoutAnnotations(PDFDoc doc)
        {
            using (var copy = new PDFDoc(doc.Save()))
            {
                copy.RemoveAnnotations();
                return copy.Save();
            }
        }

        /// <summary>
        /// saves a document with its annotations as Base64 text
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public string SaveAsBase64String(PDFDoc doc)
        {
            return Convert.ToBase64String(doc.Save());
        }

        /// <summary>
        /// opens a file as PDF document
        /// </summary>
        /// <remarks>
        /// The PDFNet stand-in converts nothing: a file that is a PDF (starts with "%PDF-") is
        /// opened, any other file gives NotSupportedException.
        /// </remarks>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public PDFDoc ConvertToPdf(string filePath)
        {
            var data = File.ReadAllBytes(filePath);
            var header = Encoding.ASCII.GetBytes("%PDF-");
            var isPdf = data.Length >= header.Length;
            for (var i = 0; isPdf && i < header.Length; i++)
            {
                isPdf = data[i] == header[i];
            }
            if (!isPdf)
            {
                throw new NotSupportedException(string.Format("Converting '{0}' to PDF is not supported by the PDFNet stand-in.", System.IO.Path.GetExtension(filePath)));
            }
            return new PDFDoc(data);
        }

        /// <summary>
        /// stops PDFNet; the next new PdfNetHelper starts it again
        /// </summary>
        public static void Terminate()
        {
            PDFNet.Terminate();
        }
    }
}
