// Stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.
//
// How a document is kept: its own bytes (taken as given, only looked through for page count, page
// size and signature fields, see SDF/PdfScan.cs, and read by PdfPig for the words of the pages
// that the view's search looks through), its annotations as FDF bytes (or none) with the
// annotations as objects beside them (FDF/FdfAnnotations.cs), and its bookmarks as a tree
// (Bookmark.cs). Merging an FDF replaces the annotations as a whole with the FDF given; extracting
// gives the FDF back unchanged as long as no annotation was added, edited or removed since; after
// such a change the FDF is written anew from the annotations (other FDF objects kept as read).
// How Save puts these together into one byte array is described in PDFDoc.Storage.cs.

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

using pdftron.FDF;
using pdftron.SDF;

namespace pdftron.PDF
{
    /// <summary>
    /// a PDF document held in memory
    /// </summary>
    public partial class PDFDoc : IDisposable
    {
        /// <summary>the document's own bytes, without annotations and bookmarks; null once disposed</summary>
        byte[] _document;

        /// <summary>the annotations as FDF bytes; null when there are none</summary>
        byte[] _annotations;

        /// <summary>the annotations as objects, read from _annotations when first needed</summary>
        FdfAnnotations _fdf;

        /// <summary>the bookmarks at the top level of the outline</summary>
        readonly List<Bookmark> _bookmarks = new List<Bookmark>();

        /// <summary>facts of the document's bytes, read when first needed</summary>
        PdfScan _scan;

        /// <summary>the words of the pages, read when first needed</summary>
        IReadOnlyList<IReadOnlyList<UglyToad.PdfPig.Content.Word>> _words;

        /// <summary>true after a change since opening or the last save</summary>
        bool _modified;

        /// <summary>Lock/Unlock (write) and LockRead/UnlockRead; recursive on one thread</summary>
        readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        /// <summary>
        /// opens a document from bytes, as written by <see cref="Save()"/> or as a plain PDF file
        /// </summary>
        /// <param name="buffer"></param>
        public PDFDoc(byte[] buffer)
        {
            if (buffer == null) throw new ArgumentNullException(nameof(buffer));
            string outline;
            _document = Split(buffer, out _annotations, out outline);
            if (outline != null)
            {
                try
                {
                    Bookmark.Read(outline, this, _bookmarks);
                }
                catch (FormatException)
                {
                    _bookmarks.Clear();
                }
            }
        }

        /// <summary>extracts the annotations</summary>
        /// <returns>the annotations' FDF, or an FDF without annotations</returns>
        public FDFDoc FDFExtract()
        {
            CheckOpen();
            return _annotations == null ? new FDFDoc() : new FDFDoc(_annotations);
        }

        /// <summary>merges annotations into the document, replacing those it has</summary>
        /// <param name="fdf"></param>
        public void FDFMerge(FDFDoc fdf)
        {
            if (fdf == null) throw new ArgumentNullException(nameof(fdf));
            CheckOpen();
            DropAnnotationObjects();
            _annotations = fdf.Save();
            _modified = true;
        }

        /// <summary>removes all annotations from the document</summary>
        public void RemoveAnnotations()
        {
            CheckOpen();
            DropAnnotationObjects();
            _annotations = null;
            _modified = true;
        }

        /// <summary>takes a write lock; Unlock releases it. Recursive on one thread.</summary>
        public void Lock()
        {
            _lock.EnterWriteLock();
        }

        /// <summary>releases a lock taken with Lock</summary>
        public void Unlock()
        {
            _lock.ExitWriteLock();
        }

        /// <summary>takes a read lock; UnlockRead releases it</summary>
        public void LockRead()
        {
            _lock.EnterReadLock();
        }

        /// <summary>releases a lock taken with LockRead</summary>
        public void UnlockRead()
        {
            _lock.ExitReadLock();
        }

        /// <summary>true after a change (annotations, bookmarks, signature) since opening or the last save</summary>
        public bool IsModified()
        {
            return _modified;
        }

        /// <summary>saves the document; every option gives the bytes of <see cref="Save()"/></summary>
        public byte[] Save(SDFDoc.SaveOptions options)
        {
            return Save();
        }

        /// <summary>saves the document into a file (the bytes of <see cref="Save()"/>)</summary>
        public void Save(string path, SDFDoc.SaveOptions options)
        {
            if (path == null) throw new ArgumentNullException(nameof(path));
            File.WriteAllBytes(path, Save());
        }

        /// <summary>the first top-level bookmark; one whose IsValid is false when there are none</summary>
        public Bookmark GetFirstBookmark()
        {
            CheckOpen();
            return _bookmarks.Count > 0 ? _bookmarks[0] : Bookmark.None();
        }

        /// <summary>adds a bookmark at the end of the top level</summary>
        public void AddRootBookmark(Bookmark bookmark)
        {
            if (bookmark == null) throw new ArgumentNullException(nameof(bookmark));
            CheckOpen();
            bookmark.PlaceIn(_bookmarks);
            _modified = true;
        }

        /// <summary>the page with a number (from 1)</summary>
        public Page GetPage(int number)
        {
            CheckOpen();
            return new Page(this, number);
        }

        /// <summary>
        /// the number of pages: the /Count of the page tree, else the count of page objects, at least 1
        /// </summary>
        public int GetPageCount()
        {
            return Math.Max(1, Scan.PageCount);
        }

        /// <summary>releases the document; later calls throw ObjectDisposedException</summary>
        public void Dispose()
        {
            DropAnnotationObjects();
            _document = null;
            _annotations = null;
            _bookmarks.Clear();
        }

        /// <summary>throws when the document is disposed</summary>
        void CheckOpen()
        {
            if (_document == null) throw new ObjectDisposedException(nameof(PDFDoc));
        }

        /// <summary>facts of the document's bytes</summary>
        internal PdfScan Scan
        {
            get
            {
                CheckOpen();
                return _scan ?? (_scan = PdfScan.Read(_document));
            }
        }

        /// <summary>
        /// the words of each page with their boxes, read by PdfPig when first needed; no pages when
        /// PdfPig can't read the document's bytes
        /// </summary>
        internal IReadOnlyList<IReadOnlyList<UglyToad.PdfPig.Content.Word>> Words
        {
            get
            {
                CheckOpen();
                return _words ?? (_words = ReadWords(_document));
            }
        }

        static IReadOnlyList<IReadOnlyList<UglyToad.PdfPig.Content.Word>> ReadWords(byte[] document)
        {
            try
            {
                using (var pdf = UglyToad.PdfPig.PdfDocument.Open(document))
                {
                    return pdf.GetPages().Select(p => (IReadOnlyList<UglyToad.PdfPig.Content.Word>)p.GetWords().ToList()).ToList();
                }
            }
            catch (Exception)
            {
                return new List<IReadOnlyList<UglyToad.PdfPig.Content.Word>>();
            }
        }

        /// <summary>notes a change</summary>
        internal void MarkModified()
        {
            _modified = true;
        }

        /// <summary>the annotation objects, read from the FDF when first needed (none when it is not readable)</summary>
        FdfAnnotations Fdf
        {
            get
            {
                CheckOpen();
                if (_fdf == null)
                    _fdf = (_annotations == null ? null : FdfAnnotations.Parse(_annotations)) ?? FdfAnnotations.Empty();
                return _fdf;
            }
        }

        /// <summary>the annotations on a page, in FDF order</summary>
        internal IEnumerable<AnnotData> AnnotsOnPage(int page)
        {
            return Fdf.Annots.Where(a => a.Valid && a.Page == page).ToList();
        }

        /// <summary>all annotations of the document</summary>
        internal IEnumerable<AnnotData> AllAnnots()
        {
            return Fdf.Annots.Where(a => a.Valid).ToList();
        }

        /// <summary>adds an annotation (made by a tool)</summary>
        internal void AddAnnot(AnnotData annot)
        {
            Fdf.Annots.Add(annot);
            AnnotationsChanged();
        }

        /// <summary>removes an annotation and its popup</summary>
        internal void RemoveAnnot(AnnotData annot)
        {
            annot.Valid = false;
            foreach (var popup in Fdf.Annots.Where(a => annot.PopupNumber > 0 && a.ObjectNumber == annot.PopupNumber))
                popup.Valid = false;
            AnnotationsChanged();
        }

        /// <summary>changes an annotation's text</summary>
        internal void EditAnnot(AnnotData annot, string contents)
        {
            annot.SetContents(contents, DateTime.Now);
            AnnotationsChanged();
        }

        /// <summary>writes the FDF anew after a change of the annotation objects</summary>
        void AnnotationsChanged()
        {
            _annotations = Fdf.IsEmpty ? null : Fdf.Write();
            _modified = true;
        }

        /// <summary>forgets the annotation objects; those handed out become invalid</summary>
        void DropAnnotationObjects()
        {
            if (_fdf != null)
            {
                foreach (var annot in _fdf.Annots) annot.Valid = false;
            }
            _fdf = null;
        }
    }
}
