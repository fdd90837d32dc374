// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.

using System;
using System.Configuration;
using System.IO;

using pdftron.PDF.OCG;

namespace pdftron.PDF
{
    /// <summary>
    /// printing
    /// </summary>
    /// <remarks>
    /// The stand-in renders nothing. It writes the document (the bytes of PDFDoc.Save, whatever the
    /// page range and mode; the document stays modified or not as it was) to the output file when
    /// one is given; without one a folder plays the printer: the file is named after the printer
    /// and the job, in the folder named by the appSettings key "PrintFolder" of the running program
    /// (default "Printer" under the temp directory).
    /// </remarks>
    public static class Print
    {
        /// <summary>appSettings key naming the folder that plays the printer</summary>
        public const string FolderSetting = "PrintFolder";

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

            if (string.IsNullOrEmpty(outputFile))
            {
                var folder = ConfigurationManager.AppSettings[FolderSetting];
                folder = Path.GetFullPath(string.IsNullOrWhiteSpace(folder)
                    ? Path.Combine(Path.GetTempPath(), "Printer")
                    : Environment.ExpandEnvironmentVariables(folder));
                Directory.CreateDirectory(folder);
                var name = string.Format("{0} - {1} - {2:yyyyMMddHHmmssfff}.pdf", printerName, jobName, DateTime.Now);
                outputFile = Path.Combine(folder, string.Concat(name.Split(Path.GetInvalidFileNameChars())));
            }
            File.WriteAllBytes(outputFile, doc.Compose());
        }
    }
}
