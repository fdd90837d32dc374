// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.

namespace pdftron.PDF
{
    /// <summary>
    /// a range of page numbers
    /// </summary>
    public class PageSet
    {
        /// <summary>first page, from 1</summary>
        internal readonly int From;

        /// <summary>last page</summary>
        internal readonly int To;

        /// <summary>the pages from one number to another, both included (checked when printing)</summary>
        public PageSet(int from, int to)
        {
            From = from;
            To = to;
        }
    }
}
