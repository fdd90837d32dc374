// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.

using System;

namespace pdftron.PDF.Annots
{
    /// <summary>
    /// a markup annotation: one with an author and a subject
    /// </summary>
    public class Markup : Annot
    {
        /// <summary>
        /// looks at an annotation as markup; both objects show the same annotation
        /// </summary>
        /// <param name="annot"></param>
        public Markup(Annot annot)
            : base((annot ?? throw new ArgumentNullException(nameof(annot))).D)
        {
        }

        /// <summary>the subject (/Subj), "" when none</summary>
        public string GetSubject()
        {
            return D.Subject ?? "";
        }

        /// <summary>the author (/T), "" when none</summary>
        public string GetTitle()
        {
            return D.Author ?? "";
        }
    }
}
