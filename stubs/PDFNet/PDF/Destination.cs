// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.

namespace pdftron.PDF
{
    /// <summary>
    /// where a go-to action leads: a page, shown whole or from a given top
    /// </summary>
    public class Destination
    {
        /// <summary>the page, or null</summary>
        internal readonly Page Target;

        /// <summary>the page's y (PDF units) to show at the top of the view; null to show the whole page</summary>
        internal readonly double? Top;

        /// <summary>made by the stand-in only</summary>
        internal Destination(Page page, double? top)
        {
            Target = page;
            Top = top;
        }

        /// <summary>the whole page</summary>
        public static Destination CreateFit(Page page)
        {
            return new Destination(page, null);
        }

        /// <summary>the page from its y (PDF units) at the top of the view, page width fitting</summary>
        public static Destination CreateFitBH(Page page, double top)
        {
            return new Destination(page, top);
        }

        /// <summary>the page, or null when the destination has none</summary>
        public Page GetPage()
        {
            return Target;
        }
    }
}
