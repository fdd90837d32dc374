// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.

using System;
using System.Linq;

namespace pdftron.PDF
{
    /// <summary>
    /// a page of a document, known by its number; its annotations are those of the document on it
    /// </summary>
    public class Page
    {
        /// <summary>the document, or null for a page of no document</summary>
        internal readonly PDFDoc Doc;

        /// <summary>page number, from 1</summary>
        internal readonly int Number;

        /// <summary>made by the stand-in only</summary>
        internal Page(PDFDoc doc, int number)
        {
            Doc = doc;
            Number = number;
        }

        /// <summary>
        /// page turns, clockwise
        /// </summary>
        public enum Rotate
        {
            e_0, e_90, e_180, e_270
        }

        /// <summary>the page number, from 1</summary>
        public int GetIndex()
        {
            return Number;
        }

        /// <summary>how many annotations the page has</summary>
        public int GetNumAnnots()
        {
            return Doc == null ? 0 : Doc.AnnotsOnPage(Number).Count();
        }

        /// <summary>the annotation at a position (from 0) in the page's list</summary>
        public Annot GetAnnot(int index)
        {
            var annots = Doc == null ? new AnnotData[0] : Doc.AnnotsOnPage(Number).ToArray();
            if (index < 0 || index >= annots.Length) throw new ArgumentOutOfRangeException(nameof(index));
            return new Annot(annots[index]);
        }
    }
}
