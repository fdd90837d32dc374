// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.
//
// Text search of PDFViewWPF. The stand-in does not read the text of pages (it does not parse
// content streams), so it searches the text it has: the annotations' text and subject. A hit goes
// to the annotation's page and is reported with the annotation's rectangle as its quadrilateral;
// searching again finds the next hit. The result comes asynchronously, like a search in the
// background, through FindTextFinished; CancelFindText drops a pending result.

using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Threading;

namespace pdftron.PDF
{
    public partial class PDFViewWPF
    {
        /// <summary>number of the latest search; a result of an older one is dropped</summary>
        int _findId;

        /// <summary>position of the last hit in the list of annotations; -1 for none</summary>
        int _lastHit = -1;

        /// <summary>
        /// starts a search; FindTextFinished reports the result
        /// </summary>
        public void FindText(string text, bool matchCase, bool matchWholeWord, bool searchUp, bool regExp)
        {
            var id = ++_findId;
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Action(() =>
            {
                if (id != _findId || _doc == null) return;
                var selection = Search(text ?? "", matchCase, matchWholeWord, searchUp, regExp);
                if (selection.GetPageNum() > 0) GoTo(selection.GetPageNum(), null);
                FindTextFinished?.Invoke(this, selection.GetPageNum() > 0, selection);
            }));
        }

        /// <summary>drops the result of a running search</summary>
        public void CancelFindText()
        {
            _findId++;
        }

        /// <summary>clears the selected text; the stand-in keeps no selection on the pages</summary>
        public void ClearSelection()
        {
        }

        Selection Search(string text, bool matchCase, bool wholeWord, bool up, bool regExp)
        {
            var none = new Selection(-1, new double[0]);
            if (text.Length == 0) return none;
            Regex pattern;
            try
            {
                var expression = regExp ? text : Regex.Escape(text);
                if (wholeWord) expression = @"\b(?:" + expression + @")\b";
                pattern = new Regex(expression, matchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
            }
            catch (ArgumentException)
            {
                return none;
            }

            var annots = _doc.AllAnnots().Where(a => a.Type != Annot.Type.e_Popup).OrderBy(a => a.Page).ToList();
            var start = _lastHit >= 0 ? _lastHit : up ? annots.Count : -1;
            for (var step = 1; step <= annots.Count; step++)
            {
                var index = ((start + (up ? -step : step)) % annots.Count + annots.Count) % annots.Count;
                var a = annots[index];
                if (!pattern.IsMatch(a.Contents ?? "") && !pattern.IsMatch(a.Subject ?? "")) continue;
                _lastHit = index;
                return new Selection(a.Page, new[] { a.X1, a.Y2, a.X2, a.Y2, a.X2, a.Y1, a.X1, a.Y1 });
            }
            return none;
        }
    }
}
