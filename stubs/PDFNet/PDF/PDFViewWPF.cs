// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.
//
// A WPF element that shows a PDFDoc in a plain way: each page is a white box of the page's size
// (from the document's first /MediaBox) with its number, and the document's annotations are drawn
// as labelled boxes at their rectangles. Page content is NOT rendered. The view keeps the current
// page, zoom, rotation, view mode (fit page / fit width / zoom) and presentation mode (one page or
// all pages) and raises its events when they change. Layout and drawing: PDFViewWPF.Layout.cs;
// text search: PDFViewWPF.Find.cs.

using System;
using System.Windows.Controls;

using pdftron.PDF.OCG;
using pdftron.PDF.Tools;

namespace pdftron.PDF
{
    /// <summary>
    /// a view of a PDF document
    /// </summary>
    public partial class PDFViewWPF : UserControl, IDisposable
    {
        PDFDoc _doc;
        int _current;
        double _zoom = 1;
        PageViewMode _viewMode = PageViewMode.FitWidth;
        PagePresentationMode _presentation = PagePresentationMode.SingleContinuous;
        Page.Rotate _rotation = Page.Rotate.e_0;
        ToolManager _tools;
        readonly Context _ocgContext = new Context();

        /// <summary>how the zoom is chosen</summary>
        public enum PageViewMode
        {
            /// <summary>a whole page fits the view</summary>
            FitPage,

            /// <summary>the page width fits the view</summary>
            FitWidth,

            /// <summary>the zoom set with SetZoom</summary>
            Zoom
        }

        /// <summary>which pages are shown</summary>
        public enum PagePresentationMode
        {
            /// <summary>the current page only</summary>
            Single,

            /// <summary>all pages, one below the other</summary>
            SingleContinuous
        }

        /// <summary>handler of events with the view only</summary>
        public delegate void ViewEventHandler(PDFViewWPF viewer);

        /// <summary>handler of CurrentPageNumberChanged</summary>
        public delegate void PageNumberEventHandler(PDFViewWPF viewer, int currentPage, int pageCount);

        /// <summary>handler of FindTextFinished</summary>
        public delegate void FindTextEventHandler(PDFViewWPF viewer, bool found, Selection selection);

        /// <summary>the zoom changed</summary>
        public event ViewEventHandler CurrentZoomChanged;

        /// <summary>the current page changed</summary>
        public event PageNumberEventHandler CurrentPageNumberChanged;

        /// <summary>a document was set with SetDoc</summary>
        public event ViewEventHandler OnSetDoc;

        /// <summary>a search started with FindText ended</summary>
        public event FindTextEventHandler FindTextFinished;

        /// <summary>zoom, rotation, view or presentation mode, size or shown annotations changed</summary>
        public event ViewEventHandler LayoutChanged;

        /// <summary>
        /// a found text: its page and its quadrilaterals
        /// </summary>
        public class Selection
        {
            readonly int _page;
            readonly double[] _quads;

            /// <summary>made by the view</summary>
            internal Selection(int page, double[] quads)
            {
                _page = page;
                _quads = quads;
            }

            /// <summary>eight numbers per quadrilateral: x, y of its four corners, in PDF units</summary>
            public double[] GetQuads()
            {
                return (double[])_quads.Clone();
            }

            /// <summary>the page, from 1; -1 when nothing was found</summary>
            public int GetPageNum()
            {
                return _page;
            }
        }

        /// <summary>an empty view</summary>
        public PDFViewWPF()
        {
            BuildVisuals();
        }

        /// <summary>shows a document (null: none) from its first page and raises OnSetDoc</summary>
        public void SetDoc(PDFDoc doc)
        {
            CancelFindText();
            _doc = doc;
            _current = doc == null ? 0 : 1;
            _rotation = Page.Rotate.e_0;
            _lastHit = -1;
            Relayout(false);
            OnSetDoc?.Invoke(this);
            if (doc != null) CurrentPageNumberChanged?.Invoke(this, _current, GetPageCount());
        }

        /// <summary>the document shown, or null</summary>
        public PDFDoc GetDoc()
        {
            return _doc;
        }

        /// <summary>the stand-in draws at once, so there is never drawing left to do</summary>
        public bool IsFinishedRendering()
        {
            return true;
        }

        /// <summary>the document's page count; 0 without document</summary>
        public int GetPageCount()
        {
            return _doc == null ? 0 : _doc.GetPageCount();
        }

        /// <summary>the current page, from 1; 0 without document</summary>
        public int GetCurrentPage()
        {
            return _current;
        }

        /// <summary>goes to a page; false when there is no such page</summary>
        public bool SetCurrentPage(int pageNumber)
        {
            return GoTo(pageNumber, null);
        }

        /// <summary>goes to the page before the current one</summary>
        public bool GotoPreviousPage()
        {
            return GoTo(_current - 1, null);
        }

        /// <summary>goes to the page after the current one</summary>
        public bool GotoNextPage()
        {
            return GoTo(_current + 1, null);
        }

        /// <summary>goes to the first page</summary>
        public bool GotoFirstPage()
        {
            return GoTo(1, null);
        }

        /// <summary>goes to the last page</summary>
        public bool GotoLastPage()
        {
            return GoTo(GetPageCount(), null);
        }

        /// <summary>the zoom: 1 shows a PDF unit as one device-independent pixel</summary>
        public double GetZoom()
        {
            return _zoom;
        }

        /// <summary>sets the zoom (0.05 to 20) and the view mode Zoom</summary>
        public void SetZoom(double zoom)
        {
            SetZoom(zoom, false);
        }

        /// <summary>
        /// sets the zoom (0.05 to 20) and the view mode Zoom; the stand-in keeps the relative scroll
        /// position whatever keepPosition says
        /// </summary>
        public void SetZoom(double zoom, bool keepPosition)
        {
            if (double.IsNaN(zoom) || zoom <= 0) return;
            _viewMode = PageViewMode.Zoom;
            ApplyZoom(Math.Max(0.05, Math.Min(20, zoom)));
        }

        /// <summary>sets how the zoom is chosen</summary>
        public void SetPageViewMode(PageViewMode mode)
        {
            _viewMode = mode;
            Relayout(true);
        }

        /// <summary>how the zoom is chosen</summary>
        public PageViewMode GetPageViewMode()
        {
            return _viewMode;
        }

        /// <summary>shows one page or all pages</summary>
        public void SetPagePresentationMode(PagePresentationMode mode)
        {
            if (mode == _presentation) return;
            _presentation = mode;
            Relayout(true);
            GoTo(_current, null);
        }

        /// <summary>turns the pages a quarter clockwise</summary>
        public void RotateClockwise()
        {
            _rotation = (Page.Rotate)(((int)_rotation + 1) % 4);
            Relayout(true);
            GoTo(_current, null);
        }

        /// <summary>turns the pages a quarter counterclockwise</summary>
        public void RotateCounterClockwise()
        {
            _rotation = (Page.Rotate)(((int)_rotation + 3) % 4);
            Relayout(true);
            GoTo(_current, null);
        }

        /// <summary>how far the pages are turned</summary>
        public Page.Rotate GetRotation()
        {
            return _rotation;
        }

        /// <summary>runs an action: a go-to action shows its page (from its top, when it has one)</summary>
        public void ExecuteAction(Action action)
        {
            if (action == null || !action.IsValid() || action.Dest.Target == null) return;
            GoTo(action.Dest.Target.Number, action.Dest.Top);
        }

        /// <summary>the shown optional content; the stand-in shows no layers</summary>
        public Context GetOCGContext()
        {
            return _ocgContext;
        }

        /// <summary>the canvas over the pages, in the coordinates of the scrolled content</summary>
        public Canvas GetCanvas()
        {
            return _canvas;
        }

        /// <summary>the horizontal scroll position</summary>
        public double GetHScrollPos()
        {
            return _scroll.HorizontalOffset;
        }

        /// <summary>the vertical scroll position</summary>
        public double GetVScrollPos()
        {
            return _scroll.VerticalOffset;
        }

        /// <summary>turns a point of a page (PDF units) into a point of the view (visible area)</summary>
        public void ConvPagePtToScreenPt(ref double x, ref double y, int pageNumber)
        {
            double u, v;
            PageToLocal(x, y, out u, out v);
            x = u + PageLeft() - _scroll.HorizontalOffset;
            y = v + PageTop(pageNumber) - _scroll.VerticalOffset;
        }

        /// <summary>the view's document is let go; the document itself is not disposed</summary>
        public void Dispose()
        {
            CancelFindText();
            _doc = null;
            _current = 0;
            _tools = null;
            Relayout(false);
        }

        /// <summary>called by the ToolManager of this view</summary>
        internal void AttachTools(ToolManager tools)
        {
            _tools = tools;
            ShowAnnotations();
        }
    }
}
