// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.
//
// The state of one annotation. An annotation read from an FDF keeps its dictionary text (Source)
// and is written back as read, except for the entries the stand-in changes (/Contents, /M). An
// annotation made by a tool gets a dictionary written from its fields.

using System;
using System.Collections.Generic;
using System.Text;

using pdftron.SDF;

namespace pdftron.PDF
{
    internal sealed class AnnotData
    {
        /// <summary>the /Subtype name of each Annot.Type, in enum order (e_Unknown has none)</summary>
        static readonly string[] SubtypeNames =
        {
            "Text", "Link", "FreeText", "Line", "Square", "Circle", "PolyLine", "Highlight", "Underline",
            "Squiggly", "StrikeOut", "Stamp", "Ink", "Popup", "Widget", "3D"
        };

        public Annot.Type Type = Annot.Type.e_Unknown;
        public int Page = 1;
        public double X1, Y1, X2, Y2;
        public int Flags;
        public DateTime? Date;
        public string Author, Subject, Contents, Icon;
        public bool IsArrow;
        public bool Valid = true;

        /// <summary>dictionary text as read from an FDF; null for annotations made by the stand-in</summary>
        public string Source;

        /// <summary>object number in the FDF; 0 until written</summary>
        public int ObjectNumber;

        /// <summary>object number of the annotation's popup in the FDF, 0 when none</summary>
        public int PopupNumber;

        /// <summary>the Annot.Type of a /Subtype name</summary>
        public static Annot.Type TypeOf(string subtype)
        {
            var index = Array.IndexOf(SubtypeNames, subtype);
            return index < 0 ? Annot.Type.e_Unknown : (Annot.Type)index;
        }

        /// <summary>reads an annotation dictionary of an FDF (/Page counts from 0 there)</summary>
        public static AnnotData FromDict(PdfDict dict, string source, int objectNumber)
        {
            var data = new AnnotData { Source = source, ObjectNumber = objectNumber };
            data.Type = TypeOf((dict.Get("Subtype") as PdfName)?.Value);
            data.Page = (int)(PdfSyntax.Number(dict.Get("Page")) ?? 0) + 1;
            var rect = dict.Get("Rect") as List<object>;
            if (rect != null && rect.Count == 4)
            {
                double a = PdfSyntax.Number(rect[0]) ?? 0, b = PdfSyntax.Number(rect[1]) ?? 0;
                double c = PdfSyntax.Number(rect[2]) ?? 0, d = PdfSyntax.Number(rect[3]) ?? 0;
                data.X1 = Math.Min(a, c); data.X2 = Math.Max(a, c);
                data.Y1 = Math.Min(b, d); data.Y2 = Math.Max(b, d);
            }
            data.Flags = (int)(PdfSyntax.Number(dict.Get("F")) ?? 0);
            data.Date = PdfSyntax.ReadDate((dict.Get("M") as PdfString)?.Text)
                ?? PdfSyntax.ReadDate((dict.Get("CreationDate") as PdfString)?.Text);
            data.Author = (dict.Get("T") as PdfString)?.Text;
            data.Subject = (dict.Get("Subj") as PdfString)?.Text;
            data.Contents = (dict.Get("Contents") as PdfString)?.Text;
            data.Icon = (dict.Get("Name") as PdfName)?.Value;
            data.PopupNumber = (dict.Get("Popup") as PdfRef)?.Number ?? 0;
            return data;
        }

        /// <summary>changes the text and the modification date</summary>
        public void SetContents(string text, DateTime now)
        {
            Contents = text;
            Date = now;
            if (Source == null) return;
            Source = PdfSyntax.SetEntry(Source, "Contents", PdfSyntax.WriteString(text));
            Source = PdfSyntax.SetEntry(Source, "M", PdfSyntax.WriteDate(now));
        }

        /// <summary>the dictionary text to write into an FDF</summary>
        public string ToDictText()
        {
            if (Source != null) return Source;

            var n = (Func<double, string>)PdfSyntax.WriteNumber;
            var sb = new StringBuilder("<< /Type /Annot /Subtype /");
            sb.Append(Type == Annot.Type.e_Unknown ? "Square" : SubtypeNames[(int)Type]);
            sb.Append(" /Page ").Append(Page - 1);
            sb.Append(" /Rect [").Append(n(X1)).Append(' ').Append(n(Y1)).Append(' ').Append(n(X2)).Append(' ').Append(n(Y2)).Append(']');
            sb.Append(" /F ").Append(Flags);
            if (Date.HasValue) sb.Append(" /M ").Append(PdfSyntax.WriteDate(Date.Value)).Append(" /CreationDate ").Append(PdfSyntax.WriteDate(Date.Value));
            if (Author != null) sb.Append(" /T ").Append(PdfSyntax.WriteString(Author));
            if (Subject != null) sb.Append(" /Subj ").Append(PdfSyntax.WriteString(Subject));
            if (Contents != null) sb.Append(" /Contents ").Append(PdfSyntax.WriteString(Contents));
            if (Icon != null) sb.Append(" /Name /").Append(Icon);
            sb.Append(Type == Annot.Type.e_Highlight || Type == Annot.Type.e_Text ? " /C [1 1 0]" : " /C [1 0 0]");
            switch (Type)
            {
                case Annot.Type.e_Highlight:
                case Annot.Type.e_Underline:
                case Annot.Type.e_StrikeOut:
                case Annot.Type.e_Squiggly:
                    // upper left, upper right, lower left, lower right
                    sb.Append(" /QuadPoints [").Append(string.Join(" ", n(X1), n(Y2), n(X2), n(Y2), n(X1), n(Y1), n(X2), n(Y1))).Append(']');
                    break;
                case Annot.Type.e_Line:
                    sb.Append(" /L [").Append(string.Join(" ", n(X1), n(Y1), n(X2), n(Y2))).Append(']');
                    if (IsArrow) sb.Append(" /LE [/None /OpenArrow]");
                    break;
                case Annot.Type.e_Ink:
                    sb.Append(" /InkList [[").Append(string.Join(" ", n(X1), n(Y1), n(X2), n(Y2))).Append("]]");
                    break;
            }
            return sb.Append(" >>").ToString();
        }
    }
}
