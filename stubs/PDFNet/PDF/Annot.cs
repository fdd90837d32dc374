// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.
// An annotation of a document, as read from the document's FDF or made by a tool (see AnnotData).

using System;

namespace pdftron.PDF
{
    /// <summary>
    /// an annotation on a page
    /// </summary>
    public class Annot
    {
        /// <summary>
        /// the annotation's state, shared by every wrapper of the same annotation (e.g. Markup)
        /// </summary>
        internal readonly AnnotData D;

        /// <summary>made by the stand-in only</summary>
        internal Annot(AnnotData data)
        {
            D = data ?? throw new ArgumentNullException(nameof(data));
        }

        /// <summary>
        /// kinds of annotation (the PDF /Subtype); e_Unknown stands for every kind not listed
        /// </summary>
        public enum Type
        {
            e_Text, e_Link, e_FreeText, e_Line, e_Square, e_Circle, e_Polyline, e_Highlight, e_Underline,
            e_Squiggly, e_StrikeOut, e_Stamp, e_Ink, e_Popup, e_Widget, e_3D, e_Unknown
        }

        /// <summary>
        /// annotation flags (/F); the value is the bit's position counted from 0
        /// </summary>
        public enum Flag
        {
            /// <summary>not shown and not printed</summary>
            e_hidden = 1
        }

        /// <summary>the kind of annotation (hides object.GetType)</summary>
        public new Type GetType()
        {
            return D.Type;
        }

        /// <summary>false once the annotation is removed from its document</summary>
        public bool IsValid()
        {
            return D.Valid;
        }

        /// <summary>tells whether a flag is set</summary>
        public bool GetFlag(Flag flag)
        {
            return (D.Flags & (1 << (int)flag)) != 0;
        }

        /// <summary>the last modification date (/M); 0001-01-01 when the annotation has none</summary>
        public Date GetDate()
        {
            return new Date(D.Date ?? DateTime.MinValue);
        }

        /// <summary>the annotation's rectangle on its page</summary>
        public Rect GetRect()
        {
            return new Rect(D.X1, D.Y1, D.X2, D.Y2);
        }

        /// <summary>the text of the annotation (/Contents), "" when none</summary>
        public string GetContents()
        {
            return D.Contents ?? "";
        }
    }
}
