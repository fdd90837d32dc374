// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.
//
// Reads and writes the small part of PDF/FDF syntax the stand-in needs (values of objects:
// dictionaries, arrays, names, strings, numbers, references). Text is handled as Latin-1, one char
// per byte, so spans found here are byte positions and unchanged text round-trips byte for byte.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace pdftron.SDF
{
    /// <summary>a name such as /Subtype (Value without the slash)</summary>
    internal sealed class PdfName
    {
        public readonly string Value;
        public PdfName(string value) { Value = value; }
    }

    /// <summary>an indirect reference "N G R"</summary>
    internal sealed class PdfRef
    {
        public readonly int Number;
        public PdfRef(int number) { Number = number; }
    }

    /// <summary>a string, decoded (UTF-16BE with byte order mark, else one char per byte)</summary>
    internal sealed class PdfString
    {
        public readonly string Text;
        public PdfString(string text) { Text = text; }
    }

    /// <summary>a keyword that is not a value of its own (obj, stream, R ...)</summary>
    internal sealed class PdfKeyword
    {
        public readonly string Value;
        public PdfKeyword(string value) { Value = value; }
    }

    /// <summary>a dictionary with the text span of each value and of the whole</summary>
    internal sealed class PdfDict
    {
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public readonly Dictionary<string, int[]> Spans = new Dictionary<string, int[]>();
        public int Start, End;

        public object Get(string key)
        {
            object value;
            return Values.TryGetValue(key, out value) ? value : null;
        }
    }

    /// <summary>
    /// reading and writing of PDF values
    /// </summary>
    internal static class PdfSyntax
    {
        /// <summary>one char per byte, both ways</summary>
        public static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        static bool IsSpace(char c)
        {
            return c == ' ' || c == '\n' || c == '\r' || c == '\t' || c == '\f' || c == '\0';
        }

        static bool IsDelimiter(char c)
        {
            return IsSpace(c) || "()<>[]{}/%".IndexOf(c) >= 0;
        }

        /// <summary>skips white space and comments</summary>
        public static void SkipSpace(string s, ref int i)
        {
            while (i < s.Length)
            {
                if (IsSpace(s[i])) i++;
                else if (s[i] == '%') { while (i < s.Length && s[i] != '\n' && s[i] != '\r') i++; }
                else break;
            }
        }

        /// <summary>reads one value at i; i ends after it. Throws FormatException on bad syntax.</summary>
        public static object ParseValue(string s, ref int i)
        {
            SkipSpace(s, ref i);
            if (i >= s.Length) throw new FormatException("value expected");
            var c = s[i];
            if (c == '<' && i + 1 < s.Length && s[i + 1] == '<') return ParseDict(s, ref i);
            if (c == '<') return ParseHex(s, ref i);
            if (c == '(') return ParseLiteral(s, ref i);
            if (c == '/') { i++; return new PdfName(ReadToken(s, ref i)); }
            if (c == '[')
            {
                i++;
                var list = new List<object>();
                while (true)
                {
                    SkipSpace(s, ref i);
                    if (i >= s.Length) throw new FormatException("] expected");
                    if (s[i] == ']') { i++; return list; }
                    list.Add(ParseValue(s, ref i));
                }
            }
            if (c == '+' || c == '-' || c == '.' || char.IsDigit(c)) return ParseNumberOrRef(s, ref i);
            var word = ReadToken(s, ref i);
            if (word.Length == 0) throw new FormatException("unexpected '" + c + "'");
            if (word == "true") return true;
            if (word == "false") return false;
            if (word == "null") return null;
            return new PdfKeyword(word);
        }

        static PdfDict ParseDict(string s, ref int i)
        {
            var dict = new PdfDict { Start = i };
            i += 2;
            while (true)
            {
                SkipSpace(s, ref i);
                if (i + 1 < s.Length && s[i] == '>' && s[i + 1] == '>') { i += 2; dict.End = i; return dict; }
                if (i >= s.Length || s[i] != '/') throw new FormatException("name expected in dictionary");
                i++;
                var key = ReadToken(s, ref i);
                SkipSpace(s, ref i);
                var start = i;
                dict.Values[key] = ParseValue(s, ref i);
                dict.Spans[key] = new[] { start, i };
            }
        }

        static string ReadToken(string s, ref int i)
        {
            var sb = new StringBuilder();
            while (i < s.Length && !IsDelimiter(s[i]))
            {
                if (s[i] == '#' && i + 2 < s.Length
                    && int.TryParse(s.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var code))
                {
                    sb.Append((char)code);
                    i += 3;
                }
                else sb.Append(s[i++]);
            }
            return sb.ToString();
        }

        static object ParseNumberOrRef(string s, ref int i)
        {
            var first = ReadToken(s, ref i);
            double number;
            if (!double.TryParse(first, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                throw new FormatException("bad number " + first);
            int num;
            if (int.TryParse(first, NumberStyles.None, CultureInfo.InvariantCulture, out num))
            {
                // "N G R" is a reference; look ahead without consuming anything else
                var j = i;
                SkipSpace(s, ref j);
                var gen = ReadToken(s, ref j);
                if (gen.Length > 0 && int.TryParse(gen, NumberStyles.None, CultureInfo.InvariantCulture, out _))
                {
                    SkipSpace(s, ref j);
                    if (j < s.Length && s[j] == 'R' && (j + 1 == s.Length || IsDelimiter(s[j + 1])))
                    {
                        i = j + 1;
                        return new PdfRef(num);
                    }
                }
            }
            return number;
        }

        static PdfString ParseHex(string s, ref int i)
        {
            var end = s.IndexOf('>', i);
            if (end < 0) throw new FormatException("> expected");
            var hex = new StringBuilder();
            for (var k = i + 1; k < end; k++) if (!IsSpace(s[k])) hex.Append(s[k]);
            if (hex.Length % 2 == 1) hex.Append('0');
            var bytes = new StringBuilder();
            for (var k = 0; k < hex.Length; k += 2)
                bytes.Append((char)int.Parse(hex.ToString(k, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
            i = end + 1;
            return new PdfString(Decode(bytes.ToString()));
        }

        static PdfString ParseLiteral(string s, ref int i)
        {
            var sb = new StringBuilder();
            var depth = 0;
            i++;
            while (true)
            {
                if (i >= s.Length) throw new FormatException(") expected");
                var c = s[i++];
                if (c == '(') { depth++; sb.Append(c); }
                else if (c == ')') { if (depth-- == 0) break; sb.Append(c); }
                else if (c != '\\') sb.Append(c);
                else if (i < s.Length)
                {
                    var e = s[i++];
                    switch (e)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case '\r': if (i < s.Length && s[i] == '\n') i++; break;
                        case '\n': break;
                        default:
                            if (e >= '0' && e <= '7')
                            {
                                var code = e - '0';
                                for (var k = 0; k < 2 && i < s.Length && s[i] >= '0' && s[i] <= '7'; k++) code = code * 8 + (s[i++] - '0');
                                sb.Append((char)(code & 0xFF));
                            }
                            else sb.Append(e);
                            break;
                    }
                }
            }
            return new PdfString(Decode(sb.ToString()));
        }

        /// <summary>string bytes (one char each) to text</summary>
        static string Decode(string bytes)
        {
            if (bytes.Length >= 2 && bytes[0] == '\xFE' && bytes[1] == '\xFF')
                return Encoding.BigEndianUnicode.GetString(Latin1.GetBytes(bytes.Substring(2)));
            return bytes;
        }

        /// <summary>text as a PDF string: literal when plain ASCII, else UTF-16BE hex</summary>
        public static string WriteString(string text)
        {
            text = text ?? "";
            var ascii = true;
            foreach (var c in text) if (c < 0x20 || c > 0x7E) { ascii = false; break; }
            if (ascii) return "(" + text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ")";
            var sb = new StringBuilder("<FEFF");
            foreach (var b in Encoding.BigEndianUnicode.GetBytes(text)) sb.Append(b.ToString("X2", CultureInfo.InvariantCulture));
            return sb.Append('>').ToString();
        }

        /// <summary>a number as PDF text</summary>
        public static string WriteNumber(double value)
        {
            return value.ToString("0.####", CultureInfo.InvariantCulture);
        }

        /// <summary>a date as PDF date string text, D:YYYYMMDDHHmmSS</summary>
        public static string WriteDate(DateTime date)
        {
            return WriteString("D:" + date.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
        }

        /// <summary>reads a PDF date (D:YYYYMMDDHHmmSS..., later parts optional); null when unreadable</summary>
        public static DateTime? ReadDate(string text)
        {
            if (text == null) return null;
            if (text.StartsWith("D:", StringComparison.Ordinal)) text = text.Substring(2);
            var digits = new StringBuilder();
            foreach (var c in text) { if (!char.IsDigit(c)) break; digits.Append(c); }
            if (digits.Length < 4) return null;
            var d = digits.ToString().PadRight(14, '0');
            int Part(int at, int len, int min) { var v = int.Parse(d.Substring(at, len), CultureInfo.InvariantCulture); return v < min ? min : v; }
            try
            {
                return new DateTime(Part(0, 4, 1), Part(4, 2, 1), Part(6, 2, 1), Part(8, 2, 0), Part(10, 2, 0), Part(12, 2, 0));
            }
            catch (ArgumentOutOfRangeException)
            {
                return null;
            }
        }

        /// <summary>
        /// sets one entry of a dictionary given as text: replaces the value when the key is there,
        /// otherwise adds the entry before the closing "&gt;&gt;"
        /// </summary>
        public static string SetEntry(string dictText, string key, string valueText)
        {
            var i = 0;
            SkipSpace(dictText, ref i);
            var dict = ParseValue(dictText, ref i) as PdfDict;
            if (dict == null) throw new FormatException("dictionary expected");
            int[] span;
            if (dict.Spans.TryGetValue(key, out span))
                return dictText.Substring(0, span[0]) + valueText + dictText.Substring(span[1]);
            var close = dict.End - 2;
            return dictText.Substring(0, close) + " /" + key + " " + valueText + " " + dictText.Substring(close);
        }

        /// <summary>a number value, or null</summary>
        public static double? Number(object value)
        {
            return value is double ? (double?)(double)value : null;
        }
    }
}
