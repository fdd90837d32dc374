// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.

namespace pdftron.PDF
{
    /// <summary>
    /// a rectangle in PDF page units (origin bottom left, y upwards)
    /// </summary>
    public class Rect
    {
        /// <summary>left</summary>
        public double x1;

        /// <summary>bottom</summary>
        public double y1;

        /// <summary>right</summary>
        public double x2;

        /// <summary>top</summary>
        public double y2;

        /// <summary>made by the stand-in only</summary>
        internal Rect(double left, double bottom, double right, double top)
        {
            x1 = left;
            y1 = bottom;
            x2 = right;
            y2 = top;
        }
    }
}
