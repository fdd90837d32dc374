// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.
//
// Text search of PDFViewWPF. The words of each page are read by PdfPig (PDFDoc.Words) and joined
// by single spaces into the page's text, which is searched with the options given; a match does
// not run over into the next page. A hit goes to its page and is reported with one quadrilateral
// per word it covers; searching again finds the next hit (or the one before, searching up), from
// the last hit on, wrapping round at the end of the document. The result comes asynchronously,
// like a search in the background, through FindTextFinished; CancelFindText drops a pending result.

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Threading;

namespace pdftron.PDF
{
    public partial class PDFViewWPF
    {
        /// <summary>number of the latest search; a result of an older one is dropped</summary>
        int _findId;

        /// <summary>where the last hit starts in the text of the whole document; -1 for none</summary>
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

            // Each hit: where it starts in the text of the whole document, its page and the boxes of
            // the words it covers.
            var hits = new List<Tuple<int, int, double[]>>();
            var offset = 0;
            var pages = _doc.Words;
            for (var page = 0; page < pages.Count; page++)
            {
                var words = pages[page];
                var pageText = string.Join(" ", words.Select(w => w.Text));
                foreach (Match match in pattern.Matches(pageText))
                {
                    if (match.Length == 0) continue;
                    var quads = new List<double>();
                    var start = 0;
                    foreach (var word in words)
                    {
                        if (start < match.Index + match.Length && start + word.Text.Length > match.Index)
                        {
                            var box = word.BoundingBox;
                            quads.AddRange(new[] { box.Left, box.Top, box.Right, box.Top, box.Right, box.Bottom, box.Left, box.Bottom });
                        }
                        start += word.Text.Length + 1;
                    }
                    hits.Add(Tuple.Create(offset + match.Index, page + 1, quads.ToArray()));
                }
                offset += pageText.Length + 1;
            }
            if (hits.Count == 0) return none;

            var hit = up
                ? hits.LastOrDefault(h => _lastHit < 0 || h.Item1 < _lastHit) ?? hits[hits.Count - 1]
                : hits.FirstOrDefault(h => h.Item1 > _lastHit) ?? hits[0];
            _lastHit = hit.Item1;
            return new Selection(hit.Item2, hit.Item3);
        }
    }
}
