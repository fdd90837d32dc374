// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.

namespace pdftron.PDF.OCG
{
    /// <summary>
    /// which optional content (layers) is shown; the stand-in shows no layers, so it holds nothing
    /// </summary>
    public class Context
    {
        /// <summary>made by the stand-in only (PDFViewWPF.GetOCGContext)</summary>
        internal Context()
        {
        }
    }
}
