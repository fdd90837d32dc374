// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.
//
// What the tools do in the stand-in: a click on a page of the PDFViewWPF with an annotation tool
// adds an annotation of that kind at the clicked point (fixed size), raises AnnotationAdded and,
// unless the tool was created locked, goes back to Pan. With the Edit tool the annotations shown
// on the pages can be given a new text (AnnotationEdited) or removed (AnnotationRemoved). When a
// SignatureHandler is set and the document has an unsigned signature field, the view offers
// "Sign": the handler gets Reset, AppendData(document bytes), CreateSignature, and a non-empty
// signature is added to the document (see PDFDoc.Storage.cs).

using System;
using System.Security.Cryptography.X509Certificates;

using pdftron.PDF.Annots;

namespace pdftron.PDF.Tools
{
    /// <summary>
    /// the annotation and signing tools of a PDFViewWPF
    /// </summary>
    public class ToolManager
    {
        readonly PDFViewWPF _view;

        /// <summary>true when the current tool stays after use</summary>
        bool _locked = true;

        /// <summary>
        /// tool modes
        /// </summary>
        public enum ToolType
        {
            Pan, TextSelect, Edit, Line, Arrow, Oval, Rect, Ink, TextHighlight, TextUnderline,
            TextStrikeout, TextSquiggly, TextCreate, StickyNote, RubberStamp
        }

        /// <summary>handler of AnnotationAdded, AnnotationEdited and AnnotationRemoved</summary>
        public delegate void AnnotationModificationHandler(Annot annotation);

        /// <summary>handler of ToolModeChanged</summary>
        public delegate void ToolModeChangedHandler(ToolType newToolType);

        /// <summary>a tool added an annotation</summary>
        public event AnnotationModificationHandler AnnotationAdded;

        /// <summary>an annotation's text was changed</summary>
        public event AnnotationModificationHandler AnnotationEdited;

        /// <summary>an annotation was removed</summary>
        public event AnnotationModificationHandler AnnotationRemoved;

        /// <summary>the current tool changed</summary>
        public event ToolModeChangedHandler ToolModeChanged;

        /// <summary>
        /// the tools of a view; the current tool is Pan
        /// </summary>
        public ToolManager(PDFViewWPF view)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            CurrentTool = new Tool(ToolType.Pan);
            _view.AttachTools(this);
        }

        /// <summary>signs documents; null: the view offers no signing</summary>
        public SDF.SignatureHandler SignatureHandler { get; set; }

        /// <summary>the certificate of the signer (shown with the "Sign" offer)</summary>
        public X509Certificate2 Certificate { get; set; }

        /// <summary>the current tool</summary>
        public Tool CurrentTool { get; private set; }

        /// <summary>
        /// makes a tool the current one and raises ToolModeChanged
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="previousTool">not used by the stand-in</param>
        /// <param name="createAndLock">true: the tool stays after use; false: back to Pan after one annotation</param>
        /// <returns>the new tool (a RubberStampCreate for RubberStamp)</returns>
        public Tool CreateTool(ToolType mode, Tool previousTool, bool createAndLock)
        {
            CurrentTool = mode == ToolType.RubberStamp ? new RubberStampCreate() : new Tool(mode);
            _locked = createAndLock;
            _view.ShowAnnotations();
            ToolModeChanged?.Invoke(mode);
            return CurrentTool;
        }

        /// <summary>clears the highlighting of selected text; the stand-in selects no text, so there is none</summary>
        public void ClearSelectedTextHighlighting()
        {
        }

        /// <summary>true when the current tool adds an annotation on a click</summary>
        internal bool CreatesAnnotations
        {
            get { return CurrentTool.ToolMode != ToolType.Pan && CurrentTool.ToolMode != ToolType.TextSelect && CurrentTool.ToolMode != ToolType.Edit; }
        }

        /// <summary>true when the view offers to edit and remove annotations</summary>
        internal bool Editing
        {
            get { return CurrentTool.ToolMode == ToolType.Edit; }
        }

        /// <summary>a click on a page, at a point in PDF units: adds an annotation when the tool makes one</summary>
        internal void PageClicked(int page, double x, double y, double[] box)
        {
            var doc = _view.GetDoc();
            if (doc == null || !CreatesAnnotations) return;

            var data = NewAnnotation(CurrentTool);
            data.Page = page;
            data.Author = Environment.UserName;
            data.Date = DateTime.Now;
            double w = data.X2, h = data.Y2;
            // the clicked point is the top left corner, kept inside the page
            data.X1 = Math.Max(box[0], Math.Min(x, box[2] - w));
            data.Y2 = Math.Min(box[3], Math.Max(y, box[1] + h));
            data.X2 = data.X1 + w;
            data.Y1 = data.Y2 - h;
            doc.AddAnnot(data);
            _view.ShowAnnotations();
            AnnotationAdded?.Invoke(new Annot(data));
            if (!_locked) CreateTool(ToolType.Pan, CurrentTool, true);
        }

        /// <summary>an annotation for a tool; X2/Y2 hold its width/height until placed</summary>
        static AnnotData NewAnnotation(Tool tool)
        {
            var d = new AnnotData { Flags = 4 /* print */ };
            switch (tool.ToolMode)
            {
                case ToolType.Line: Set(d, Annot.Type.e_Line, "Line", 100, 40); break;
                case ToolType.Arrow: Set(d, Annot.Type.e_Line, "Arrow", 100, 40); d.IsArrow = true; break;
                case ToolType.Oval: Set(d, Annot.Type.e_Circle, "Oval", 100, 60); break;
                case ToolType.Rect: Set(d, Annot.Type.e_Square, "Rectangle", 100, 60); break;
                case ToolType.Ink: Set(d, Annot.Type.e_Ink, "Ink", 80, 40); break;
                case ToolType.TextHighlight: Set(d, Annot.Type.e_Highlight, "Highlight", 150, 14); break;
                case ToolType.TextUnderline: Set(d, Annot.Type.e_Underline, "Underline", 150, 14); break;
                case ToolType.TextStrikeout: Set(d, Annot.Type.e_StrikeOut, "Strikeout", 150, 14); break;
                case ToolType.TextSquiggly: Set(d, Annot.Type.e_Squiggly, "Squiggly", 150, 14); break;
                case ToolType.TextCreate: Set(d, Annot.Type.e_FreeText, "Free Text", 150, 30); d.Contents = ""; break;
                case ToolType.StickyNote: Set(d, Annot.Type.e_Text, "Note", 20, 20); d.Contents = ""; break;
                default:
                    var icon = tool is RubberStampCreate ? ((RubberStampCreate)tool).Icon : RubberStamp.Icon.e_Unknown;
                    var name = icon == RubberStamp.Icon.e_Unknown ? null : icon.ToString().Substring(2);
                    Set(d, Annot.Type.e_Stamp, name ?? "Stamp", 150, 40);
                    d.Icon = name;
                    break;
            }
            return d;
        }

        static void Set(AnnotData d, Annot.Type type, string subject, double width, double height)
        {
            d.Type = type;
            d.Subject = subject;
            d.X2 = width;
            d.Y2 = height;
        }

        /// <summary>gives an annotation a new text (Edit tool)</summary>
        internal void Edit(AnnotData annot, string contents)
        {
            var doc = _view.GetDoc();
            if (doc == null || !annot.Valid || (annot.Contents ?? "") == contents) return;
            // the text box already shows the new text, so the view is not rebuilt (that would
            // swallow a click that moved the focus away)
            doc.EditAnnot(annot, contents);
            AnnotationEdited?.Invoke(new Annot(annot));
        }

        /// <summary>removes an annotation (Edit tool)</summary>
        internal void Remove(AnnotData annot)
        {
            var doc = _view.GetDoc();
            if (doc == null || !annot.Valid) return;
            doc.RemoveAnnot(annot);
            _view.ShowAnnotations();
            AnnotationRemoved?.Invoke(new Annot(annot));
        }

        /// <summary>true when the view is to offer signing</summary>
        internal bool CanSign
        {
            get
            {
                var doc = _view.GetDoc();
                return SignatureHandler != null && doc != null && doc.Scan.HasSignatureField && !doc.IsSigned();
            }
        }

        /// <summary>signs the document with the SignatureHandler; nothing changes when it gives no signature</summary>
        internal void Sign()
        {
            var doc = _view.GetDoc();
            var handler = SignatureHandler;
            if (doc == null || handler == null) return;
            handler.Reset();
            handler.AppendData(doc.BytesToSign());
            var signature = handler.CreateSignature();
            if (signature == null || signature.Length == 0) return;
            doc.AddSignature(handler.GetName(), signature);
            _view.ShowAnnotations();
        }
    }
}
