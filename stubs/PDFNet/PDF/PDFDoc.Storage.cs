// Part of the stand-in for PDFTron PDFNet, written for this project. It is NOT the real library.
//
// Container format written by Save (own format of this stand-in, not a PDF feature): the document's
// bytes, then one PDF comment line for the bookmarks when there are any, then one for the
// annotations when there are any:
//
//     <document bytes> ["\n%twelve-stand-in-outline:" <Base64 of the outline text> ":" <N> "\n"]
//                      ["\n%twelve-stand-in-fdf:" <Base64 of the FDF bytes> ":" <N> "\n"]
//
// N is the count of bytes before the line, in decimal ASCII. Opening peels such lines off the end
// while each is valid (N equal to the position where the line starts, valid Base64, each kind at
// most once); the rest is the document. Any other bytes are taken whole as the document. A
// document without annotations and bookmarks is saved as its bytes unchanged, so a PDF file
// round-trips byte for byte.
//
// A signature made by the stand-in (see Tools/ToolManager) becomes part of the document's bytes:
//     "\n%twelve-stand-in-signature:" <filter name> ":" <Base64 of the signature> "\n"

using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace pdftron.PDF
{
    public partial class PDFDoc
    {
        const string FdfMarker = "\n%twelve-stand-in-fdf:";
        const string OutlineMarker = "\n%twelve-stand-in-outline:";
        const string SignatureMarker = "\n%twelve-stand-in-signature:";

        /// <summary>
        /// saves the document with its bookmarks and annotations
        /// </summary>
        /// <returns>the document's bytes, followed by the bookmark and annotation lines when it has any</returns>
        public byte[] Save()
        {
            var result = Compose();
            _modified = false;
            return result;
        }

        /// <summary>the bytes Save writes, without counting as a save</summary>
        internal byte[] Compose()
        {
            CheckOpen();
            var result = new MemoryStream();
            result.Write(_document, 0, _document.Length);
            var outline = Bookmark.Write(_bookmarks);
            if (outline.Length > 0) AppendLine(result, OutlineMarker, Encoding.UTF8.GetBytes(outline));
            if (_annotations != null) AppendLine(result, FdfMarker, _annotations);
            return result.ToArray();
        }

        static void AppendLine(MemoryStream target, string marker, byte[] payload)
        {
            var line = Encoding.ASCII.GetBytes(marker + Convert.ToBase64String(payload) + ":"
                + target.Length.ToString(CultureInfo.InvariantCulture) + "\n");
            target.Write(line, 0, line.Length);
        }

        /// <summary>splits saved bytes into document, annotations (or null) and outline text (or null)</summary>
        static byte[] Split(byte[] data, out byte[] annotations, out string outline)
        {
            annotations = null;
            outline = null;
            var end = data.Length;
            while (true)
            {
                int start;
                string marker;
                byte[] payload;
                if (!TryLastLine(data, end, out start, out marker, out payload)) break;
                if (marker == FdfMarker && annotations == null) annotations = payload;
                else if (marker == OutlineMarker && outline == null) outline = Encoding.UTF8.GetString(payload);
                else break;
                end = start;
            }
            var document = new byte[end];
            Buffer.BlockCopy(data, 0, document, 0, end);
            return document;
        }

        /// <summary>reads the last line of data[0..end) when it is a valid container line</summary>
        static bool TryLastLine(byte[] data, int end, out int start, out string marker, out byte[] payload)
        {
            start = -1;
            marker = null;
            payload = null;
            if (end < 2 || data[end - 1] != (byte)'\n') return false;

            start = Array.LastIndexOf(data, (byte)'\n', end - 2);
            if (start < 0) return false;
            foreach (var candidate in new[] { FdfMarker, OutlineMarker })
            {
                if (StartsWith(data, start, Encoding.ASCII.GetBytes(candidate))) marker = candidate;
            }
            if (marker == null) return false;

            var from = start + marker.Length;
            // The line holds Base64 and digits only, so reading it as ASCII is exact.
            var line = Encoding.ASCII.GetString(data, from, end - 1 - from);
            var colon = line.LastIndexOf(':');
            int length;
            if (colon < 0
                || !int.TryParse(line.Substring(colon + 1), NumberStyles.None, CultureInfo.InvariantCulture, out length)
                || length != start)
                return false;
            try
            {
                payload = Convert.FromBase64String(line.Substring(0, colon));
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>tells whether a byte pattern occurs at a position</summary>
        static bool StartsWith(byte[] data, int index, byte[] pattern)
        {
            if (index + pattern.Length > data.Length) return false;
            for (var i = 0; i < pattern.Length; i++)
            {
                if (data[index + i] != pattern[i]) return false;
            }
            return true;
        }

        /// <summary>true when the document carries a signature made by the stand-in</summary>
        internal bool IsSigned()
        {
            CheckOpen();
            var pattern = Encoding.ASCII.GetBytes(SignatureMarker);
            for (var i = 0; i + pattern.Length <= _document.Length; i++)
            {
                if (StartsWith(_document, i, pattern)) return true;
            }
            return false;
        }

        /// <summary>the document's bytes as they are to be signed</summary>
        internal byte[] BytesToSign()
        {
            CheckOpen();
            return (byte[])_document.Clone();
        }

        /// <summary>adds a signature to the document's bytes</summary>
        internal void AddSignature(string filter, byte[] signature)
        {
            CheckOpen();
            var line = Encoding.ASCII.GetBytes(SignatureMarker + (filter ?? "") + ":" + Convert.ToBase64String(signature) + "\n");
            var signed = new byte[_document.Length + line.Length];
            Buffer.BlockCopy(_document, 0, signed, 0, _document.Length);
            Buffer.BlockCopy(line, 0, signed, _document.Length, line.Length);
            _document = signed;
            _modified = true;
        }
    }
}
