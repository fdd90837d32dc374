// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.
//
// The annotations of an FDF file as objects. Reading finds the root (trailer /Root), its
// /FDF /Annots array and each annotation dictionary. Writing keeps every other object of the FDF
// as read (popups, appearance streams ...), writes the annotations (read ones as read, changed
// entries replaced; new ones from their fields) and a root whose /FDF /Annots lists them.
// A removed annotation's object and its popup are left out.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using pdftron.PDF;
using pdftron.SDF;

namespace pdftron.FDF
{
    internal sealed class FdfAnnotations
    {
        static readonly Regex ObjHeader = new Regex(@"(\d+)\s+(\d+)\s+obj(?![A-Za-z])");

        /// <summary>the annotations, in FDF order</summary>
        public readonly List<AnnotData> Annots = new List<AnnotData>();

        /// <summary>objects other than the root and the annotations: number → full "N G obj ... endobj" text</summary>
        readonly List<KeyValuePair<int, string>> _others = new List<KeyValuePair<int, string>>();

        /// <summary>the root object's dictionary text, or null to write a plain one</summary>
        string _rootText;

        int _rootNumber = 1;
        int _maxNumber = 1;

        /// <summary>an FDF without annotations</summary>
        public static FdfAnnotations Empty()
        {
            return new FdfAnnotations();
        }

        /// <summary>reads the annotations of FDF bytes; null when the bytes are not an FDF this can read</summary>
        public static FdfAnnotations Parse(byte[] fdf)
        {
            try
            {
                return ParseText(PdfSyntax.Latin1.GetString(fdf));
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
            {
                return null;
            }
        }

        static FdfAnnotations ParseText(string text)
        {
            var result = new FdfAnnotations();
            var objects = new Dictionary<int, KeyValuePair<object, string>>();
            var order = new List<int>();
            var raw = new Dictionary<int, string>();
            var pos = 0;
            while (true)
            {
                var m = ObjHeader.Match(text, pos);
                if (!m.Success) break;
                var number = int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
                var i = m.Index + m.Length;
                PdfSyntax.SkipSpace(text, ref i);
                var valueStart = i;
                var value = PdfSyntax.ParseValue(text, ref i);
                var valueText = text.Substring(valueStart, i - valueStart);
                var end = text.IndexOf("endobj", i, StringComparison.Ordinal);
                if (end < 0) throw new FormatException("endobj expected");
                end += "endobj".Length;
                if (!raw.ContainsKey(number)) order.Add(number);
                objects[number] = new KeyValuePair<object, string>(value, valueText);
                raw[number] = text.Substring(m.Index, end - m.Index);
                result._maxNumber = Math.Max(result._maxNumber, number);
                pos = end;
            }

            // the root: from the trailer, else the object holding /FDF
            var root = -1;
            var trailer = text.LastIndexOf("trailer", StringComparison.Ordinal);
            if (trailer >= 0)
            {
                var i = trailer + "trailer".Length;
                root = ((PdfSyntax.ParseValue(text, ref i) as PdfDict)?.Get("Root") as PdfRef)?.Number ?? -1;
            }
            if (!objects.ContainsKey(root))
                root = order.FirstOrDefault(n => (objects[n].Key as PdfDict)?.Get("FDF") != null);
            if (!objects.ContainsKey(root)) throw new FormatException("no FDF root");

            var rootDict = (PdfDict)objects[root].Key;
            result._rootNumber = root;
            result._rootText = objects[root].Value;
            var annots = ((rootDict.Get("FDF") as PdfDict)?.Get("Annots") as List<object>) ?? new List<object>();
            var annotNumbers = new HashSet<int>();
            foreach (var entry in annots)
            {
                var reference = entry as PdfRef;
                if (reference != null)
                {
                    KeyValuePair<object, string> obj;
                    if (!objects.TryGetValue(reference.Number, out obj) || !(obj.Key is PdfDict)) continue;
                    var dict = (PdfDict)obj.Key;
                    result.Annots.Add(AnnotData.FromDict(dict, obj.Value, reference.Number));
                    annotNumbers.Add(reference.Number);
                }
                else if (entry is PdfDict)
                {
                    // a direct dictionary: its text is found again by parsing the root's text
                    var dict = (PdfDict)entry;
                    var source = text.Substring(dict.Start, dict.End - dict.Start);
                    result.Annots.Add(AnnotData.FromDict(Reparse(source), source, 0));
                }
            }
            foreach (var number in order)
            {
                if (number != root && !annotNumbers.Contains(number))
                    result._others.Add(new KeyValuePair<int, string>(number, raw[number]));
            }
            return result;
        }

        /// <summary>parses dictionary text on its own, so that its spans count from its start</summary>
        static PdfDict Reparse(string dictText)
        {
            var i = 0;
            return (PdfDict)PdfSyntax.ParseValue(dictText, ref i);
        }

        /// <summary>writes the FDF: other objects as read, the annotations, the root and the trailer</summary>
        public byte[] Write()
        {
            var popupsOfRemoved = new HashSet<int>(Annots.Where(a => !a.Valid && a.PopupNumber > 0).Select(a => a.PopupNumber));
            var kept = Annots.Where(a => a.Valid).ToList();
            var sb = new StringBuilder("%FDF-1.2\n%\u00E2\u00E3\u00CF\u00D3\n");
            foreach (var other in _others)
            {
                if (!popupsOfRemoved.Contains(other.Key)) sb.Append(other.Value).Append('\n');
            }
            foreach (var annot in kept)
            {
                if (annot.ObjectNumber <= 0 || annot.ObjectNumber == _rootNumber) annot.ObjectNumber = ++_maxNumber;
                sb.Append(annot.ObjectNumber).Append(" 0 obj\n").Append(annot.ToDictText()).Append("\nendobj\n");
            }
            var refs = "[" + string.Join(" ", kept.Select(a => a.ObjectNumber + " 0 R")) + "]";
            sb.Append(_rootNumber).Append(" 0 obj\n").Append(RootText(refs)).Append("\nendobj\n");
            sb.Append("trailer\n<< /Root ").Append(_rootNumber).Append(" 0 R >>\n%%EOF\n");
            return PdfSyntax.Latin1.GetBytes(sb.ToString());
        }

        /// <summary>the root dictionary with its /FDF /Annots set to the given array text</summary>
        string RootText(string annotsArray)
        {
            var plain = "<< /FDF << /Annots " + annotsArray + " >> >>";
            if (_rootText == null) return plain;
            var root = Reparse(_rootText);
            var fdf = root.Get("FDF") as PdfDict;
            if (fdf == null) return PdfSyntax.SetEntry(_rootText, "FDF", "<< /Annots " + annotsArray + " >>");
            var fdfText = _rootText.Substring(fdf.Start, fdf.End - fdf.Start);
            return PdfSyntax.SetEntry(_rootText, "FDF", PdfSyntax.SetEntry(fdfText, "Annots", annotsArray));
        }

        /// <summary>true when the FDF holds nothing but its root: no annotations and no other objects</summary>
        public bool IsEmpty
        {
            get { return !Annots.Any(a => a.Valid) && _others.Count == 0; }
        }
    }
}
