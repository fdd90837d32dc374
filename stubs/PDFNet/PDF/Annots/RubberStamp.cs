// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.

namespace pdftron.PDF.Annots
{
    /// <summary>
    /// a rubber stamp annotation; the stand-in uses it for its icon names only
    /// </summary>
    public class RubberStamp : Markup
    {
        /// <summary>made by the stand-in only</summary>
        internal RubberStamp(Annot annot)
            : base(annot)
        {
        }

        /// <summary>
        /// the stamp's text; the name without "e_" is the PDF /Name (e_Unknown writes none)
        /// </summary>
        public enum Icon
        {
            e_Approved, e_Experimental, e_NotApproved, e_AsIs, e_NotForPublicRelease, e_Confidential, e_Final,
            e_Sold, e_Departmental, e_ForComment, e_TopSecret, e_ForPublicRelease, e_Draft, e_Unknown
        }
    }
}
