// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.
//
// Bookmarks (the outline) of a document, kept as a tree in memory. PDFDoc.Save writes the tree
// into its own line (see PDFDoc.Storage.cs) in the text form of Write/Read below: one line per
// bookmark, depth-first, "depth|open|hasAction|page|top|Base64(UTF-8 title)". The outline of the
// PDF file itself (/Outlines) is not read.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace pdftron.PDF
{
    /// <summary>
    /// a bookmark; an object whose IsValid is false stands for "no bookmark"
    /// </summary>
    public class Bookmark
    {
        readonly PDFDoc _doc;
        readonly string _title;
        readonly List<Bookmark> _children = new List<Bookmark>();
        Action _action;
        bool _open;
        bool _valid;

        /// <summary>the list holding this bookmark (the document's roots or the parent's children); null when not placed</summary>
        List<Bookmark> _list;

        /// <summary>made by Create and by the stand-in</summary>
        Bookmark(PDFDoc doc, string title, bool valid)
        {
            _doc = doc;
            _title = title;
            _valid = valid;
        }

        /// <summary>the "no bookmark" object</summary>
        internal static Bookmark None()
        {
            return new Bookmark(null, "", false);
        }

        /// <summary>
        /// makes a bookmark of a document; it is placed with PDFDoc.AddRootBookmark
        /// </summary>
        public static Bookmark Create(PDFDoc doc, string title)
        {
            if (doc == null) throw new ArgumentNullException(nameof(doc));
            doc.MarkModified();
            return new Bookmark(doc, title ?? "", true);
        }

        /// <summary>
        /// the first bookmark with this title, looking at this bookmark, its children and the bookmarks
        /// after it (depth first); the "no bookmark" object when there is none
        /// </summary>
        public Bookmark Find(string title)
        {
            for (var b = this; b._valid; b = b.GetNext())
            {
                if (b._title == title) return b;
                if (b._children.Count > 0)
                {
                    var found = b._children[0].Find(title);
                    if (found._valid) return found;
                }
            }
            return None();
        }

        /// <summary>false for "no bookmark" and for a deleted bookmark</summary>
        public bool IsValid()
        {
            return _valid;
        }

        /// <summary>sets the action run when the bookmark is chosen</summary>
        public void SetAction(Action action)
        {
            CheckValid();
            _action = action;
            _doc.MarkModified();
        }

        /// <summary>the action; an action whose IsValid is false when there is none</summary>
        public Action GetAction()
        {
            return _action ?? new Action(null);
        }

        /// <summary>removes the bookmark and its children from the document</summary>
        public void Delete()
        {
            CheckValid();
            _list?.Remove(this);
            _list = null;
            Invalidate();
            _doc.MarkModified();
        }

        /// <summary>the title</summary>
        public string GetTitle()
        {
            return _title;
        }

        /// <summary>true when the bookmark shows its children</summary>
        public bool IsOpen()
        {
            return _open;
        }

        /// <summary>true when the bookmark has children</summary>
        public bool HasChildren()
        {
            return _children.Count > 0;
        }

        /// <summary>the first child, or "no bookmark"</summary>
        public Bookmark GetFirstChild()
        {
            return _children.Count > 0 ? _children[0] : None();
        }

        /// <summary>the next bookmark on the same level, or "no bookmark"</summary>
        public Bookmark GetNext()
        {
            var index = _list == null ? -1 : _list.IndexOf(this);
            return index >= 0 && index + 1 < _list.Count ? _list[index + 1] : None();
        }

        /// <summary>places the bookmark at the end of a list (taking it out of the one it was in)</summary>
        internal void PlaceIn(List<Bookmark> list)
        {
            CheckValid();
            _list?.Remove(this);
            _list = list;
            list.Add(this);
        }

        void CheckValid()
        {
            if (!_valid) throw new InvalidOperationException("The bookmark is not valid.");
        }

        void Invalidate()
        {
            _valid = false;
            foreach (var child in _children) child.Invalidate();
        }

        /// <summary>the tree as text (see the top of this file); "" when empty</summary>
        internal static string Write(List<Bookmark> roots)
        {
            var sb = new StringBuilder();
            Write(roots, 0, sb);
            return sb.ToString();
        }

        static void Write(List<Bookmark> list, int depth, StringBuilder sb)
        {
            foreach (var b in list)
            {
                var dest = b._action?.Dest;
                sb.Append(depth).Append('|').Append(b._open ? 1 : 0).Append('|').Append(dest != null ? 1 : 0).Append('|')
                  .Append(dest?.Target?.Number ?? 0).Append('|')
                  .Append(dest?.Top?.ToString("R", CultureInfo.InvariantCulture) ?? "").Append('|')
                  .Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(b._title))).Append('\n');
                Write(b._children, depth + 1, sb);
            }
        }

        /// <summary>reads the text of Write into a document's root list; throws FormatException on bad text</summary>
        internal static void Read(string text, PDFDoc doc, List<Bookmark> roots)
        {
            var path = new List<Bookmark>();
            foreach (var line in text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var f = line.Split('|');
                if (f.Length != 6) throw new FormatException("bad bookmark line");
                var depth = int.Parse(f[0], CultureInfo.InvariantCulture);
                if (depth > path.Count) throw new FormatException("bad bookmark depth");
                var b = new Bookmark(doc, Encoding.UTF8.GetString(Convert.FromBase64String(f[5])), true) { _open = f[1] == "1" };
                if (f[2] == "1")
                {
                    var number = int.Parse(f[3], CultureInfo.InvariantCulture);
                    var page = number > 0 ? new Page(doc, number) : null;
                    double? top = f[4].Length == 0 ? (double?)null : double.Parse(f[4], CultureInfo.InvariantCulture);
                    b._action = new Action(new Destination(page, top));
                }
                b.PlaceIn(depth == 0 ? roots : path[depth - 1]._children);
                path.RemoveRange(depth, path.Count - depth);
                path.Add(b);
            }
        }
    }
}
