// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.

using System;

namespace pdftron.PDF
{
    /// <summary>
    /// settings of a print job
    /// </summary>
    public class PrinterMode
    {
        /// <summary>copies to print</summary>
        internal int CopyCount = 1;

        /// <summary>paper orientation</summary>
        internal Orientation PaperOrientation = Orientation.e_Orientation_Portrait;

        /// <summary>
        /// paper orientation
        /// </summary>
        public enum Orientation
        {
            e_Orientation_Portrait, e_Orientation_Landscape
        }

        /// <summary>sets the number of copies (at least 1)</summary>
        public void SetCopyCount(int count)
        {
            if (count < 1) throw new ArgumentOutOfRangeException(nameof(count));
            CopyCount = count;
        }

        /// <summary>sets the paper orientation</summary>
        public void SetOrientation(Orientation orientation)
        {
            PaperOrientation = orientation;
        }
    }
}
