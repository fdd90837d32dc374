// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.

using System;
using System.IO;

using pdftron.PDF.OCG;

namespace pdftron.PDF
{
    /// <summary>
    /// printing
    /// </summary>
    /// <remarks>
    /// The stand-in renders nothing, so it cannot print to a printer. With an output file it writes
    /// the document there (the bytes of PDFDoc.Save, whatever the page range and mode; the document
    /// stays modified or not as it was); without one
    /// it sends nothing to the printer and throws NotSupportedException saying so.
    /// </remarks>
    public static class Print
    {
        /// <summary>
        /// prints pages of a document, or writes the document to outputFile when one is given
        /// </summary>
        public static void StartPrintJob(PDFDoc doc, string printerName, string jobName, string outputFile,
            PageSet pageSet, PrinterMode printerMode, Context context)
        {
            if (doc == null) throw new ArgumentNullException(nameof(doc));
            if (pageSet == null) throw new ArgumentNullException(nameof(pageSet));
            if (pageSet.From < 1 || pageSet.To < pageSet.From || pageSet.To > doc.GetPageCount())
                throw new ArgumentException(string.Format("Pages {0}-{1} are not pages of the document (1-{2}).",
                    pageSet.From, pageSet.To, doc.GetPageCount()));

            if (!string.IsNullOrEmpty(outputFile))
            {
                File.WriteAllBytes(outputFile, doc.Compose());
                return;
            }
            throw new NotSupportedException(string.Format(
                "The PDFNet stand-in cannot print: nothing was sent to printer '{0}'.", printerName));
        }
    }
}
