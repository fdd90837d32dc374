using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

using pdftron;
using pdftron.FDF;
using pdftron.PDF;

namespace com.cyvotro.twelve.Windows.Utility
{
    /// <summary>
    /// PDF operations of the application: open, convert images to PDF, merge and extract
    /// annotations (FDF), save
    /// </summary>
    /// <remarks>
    /// Built against the PDFNet stand-in in stubs/PDFNet, which keeps a document's bytes, its
    /// annotations (FDF) and bookmarks and renders nothing. Image files are turned into PDF here
    /// (System.Drawing); other formats (Office documents) are not converted.
    /// </remarks>
    public class PdfNetHelper
    {
        /// <summary>
        /// starts PDFNet when it is not running
        /// </summary>
        public PdfNetHelper()
        {
            PDFNet.Initialize();
        }

        /// <summary>
        /// opens a document from its bytes; the caller disposes it
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public PDFDoc GetPdfDoc(byte[] data)
        {
            return new PDFDoc(data);
        }

        /// <summary>
        /// merges annotations (FDF bytes) into a document
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="fdf"></param>
        public void MergeFdf(PDFDoc doc, byte[] fdf)
        {
            using (var fdfDoc = new FDFDoc(fdf))
            {
                doc.FDFMerge(fdfDoc);
            }
        }

        /// <summary>
        /// extracts a document's annotations
        /// </summary>
        /// <param name="doc"></param>
        /// <returns>FDF bytes, never null: a document without annotations gives an FDF without annotations</returns>
        public byte[] ExtractFdf(PDFDoc doc)
        {
            using (var fdfDoc = doc.FDFExtract())
            {
                return fdfDoc.Save();
            }
        }

        /// <summary>
        /// saves a document with its annotations
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public byte[] Save(PDFDoc doc)
        {
            return doc.Save();
        }

        /// <summary>
        /// saves a document without its annotations; the document itself keeps them
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public byte[] SaveWithoutAnnotations(PDFDoc doc)
        {
            using (var copy = new PDFDoc(doc.Save()))
            {
                copy.RemoveAnnotations();
                return copy.Save();
            }
        }

        /// <summary>
        /// saves a document with its annotations as Base64 text
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public string SaveAsBase64String(PDFDoc doc)
        {
            return System.Convert.ToBase64String(doc.Save());
        }

        /// <summary>
        /// opens a file as PDF document, converting an image file (BMP, JPEG, GIF, TIFF, PNG) to PDF
        /// </summary>
        /// <remarks>
        /// A file that is a PDF (starts with "%PDF-") is opened as it is. An image becomes a PDF with
        /// one page per image frame (TIFF pages), each page the size of the image at its resolution
        /// (see <see cref="PdfFromImage"/>). The PDFNet stand-in converts nothing else: any other file
        /// (e.g. Office documents) gives NotSupportedException.
        /// </remarks>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public PDFDoc ConvertToPdf(string filePath)
        {
            var data = File.ReadAllBytes(filePath);
            if (StartsWith(data, Encoding.ASCII.GetBytes("%PDF-")))
            {
                return new PDFDoc(data);
            }
            try
            {
                return new PDFDoc(PdfFromImage.Convert(data));
            }
            catch (Exception e) when (!(e is NotSupportedException))
            {
                throw new NotSupportedException(string.Format("Converting '{0}' to PDF is not supported by the PDFNet stand-in.", System.IO.Path.GetExtension(filePath)), e);
            }
        }

        /// <summary>
        /// tells whether bytes start with a pattern
        /// </summary>
        /// <param name="data"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        static bool StartsWith(byte[] data, byte[] pattern)
        {
            if (data.Length < pattern.Length) return false;
            for (var i = 0; i < pattern.Length; i++)
            {
                if (data[i] != pattern[i]) return false;
            }
            return true;
        }

        /// <summary>
        /// stops PDFNet; the next new PdfNetHelper starts it again
        /// </summary>
        public static void Terminate()
        {
            PDFNet.Terminate();
        }

        /// <summary>
        /// writes an image file as a PDF file: one page per frame, the page the size of the frame at
        /// its resolution (96 dpi when it has none), showing the frame over the whole page
        /// </summary>
        /// <remarks>
        /// A JPEG with one frame and one or three 8-bit components is embedded as it is (DCTDecode);
        /// every other image is decoded with System.Drawing, put on white (transparency) and
        /// embedded as RGB compressed with Flate. Bytes System.Drawing cannot decode throw.
        /// </remarks>
        static class PdfFromImage
        {
            /// <summary>one page: its size in points and its image object</summary>
            sealed class ImagePage
            {
                public double Width, Height;
                public int PixelWidth, PixelHeight;
                public string ColorSpace, Filter;
                public byte[] Data;
            }

            public static byte[] Convert(byte[] data)
            {
                var pages = new List<ImagePage>();
                using (var stream = new MemoryStream(data))
                using (var image = Image.FromStream(stream))
                {
                    var frames = image.FrameDimensionsList.Contains(FrameDimension.Page.Guid) ? image.GetFrameCount(FrameDimension.Page) : 1;
                    int bits = 0, width = 0, height = 0, components = 0;
                    var plainJpeg = frames == 1 && ReadJpegFrame(data, out bits, out width, out height, out components)
                        && bits == 8 && (components == 1 || components == 3);
                    for (var frame = 0; frame < frames; frame++)
                    {
                        if (frames > 1) image.SelectActiveFrame(FrameDimension.Page, frame);
                        var page = new ImagePage { PixelWidth = image.Width, PixelHeight = image.Height };
                        page.Width = image.Width * 72.0 / (image.HorizontalResolution > 1 ? image.HorizontalResolution : 96);
                        page.Height = image.Height * 72.0 / (image.VerticalResolution > 1 ? image.VerticalResolution : 96);
                        if (plainJpeg)
                        {
                            page.ColorSpace = components == 1 ? "/DeviceGray" : "/DeviceRGB";
                            page.Filter = "/DCTDecode";
                            page.Data = data;
                        }
                        else
                        {
                            page.ColorSpace = "/DeviceRGB";
                            page.Filter = "/FlateDecode";
                            page.Data = Zlib(Rgb(image));
                        }
                        pages.Add(page);
                    }
                }
                return Write(pages);
            }

            /// <summary>the size and components of a JPEG's frame (its SOF segment)</summary>
            static bool ReadJpegFrame(byte[] data, out int bits, out int width, out int height, out int components)
            {
                bits = width = height = components = 0;
                if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8) return false;
                var i = 2;
                while (i + 9 < data.Length)
                {
                    if (data[i] != 0xFF) return false;
                    var marker = data[i + 1];
                    if (marker == 0xFF) { i++; continue; }
                    if (marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7)) { i += 2; continue; }
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        bits = data[i + 4];
                        height = (data[i + 5] << 8) | data[i + 6];
                        width = (data[i + 7] << 8) | data[i + 8];
                        components = data[i + 9];
                        return true;
                    }
                    i += 2 + ((data[i + 2] << 8) | data[i + 3]);
                }
                return false;
            }

            /// <summary>the current frame's pixels as RGB rows, on white</summary>
            static byte[] Rgb(Image image)
            {
                int w = image.Width, h = image.Height;
                using (var bitmap = new Bitmap(w, h, PixelFormat.Format24bppRgb))
                {
                    using (var graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.Clear(Color.White);
                        graphics.DrawImage(image, 0, 0, w, h);
                    }
                    var locked = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                    try
                    {
                        var row = new byte[Math.Abs(locked.Stride)];
                        var rgb = new byte[w * h * 3];
                        for (var y = 0; y < h; y++)
                        {
                            Marshal.Copy(locked.Scan0 + y * locked.Stride, row, 0, row.Length);
                            for (var x = 0; x < w; x++)
                            {
                                // memory order of 24bpp pixels is blue, green, red
                                rgb[(y * w + x) * 3] = row[x * 3 + 2];
                                rgb[(y * w + x) * 3 + 1] = row[x * 3 + 1];
                                rgb[(y * w + x) * 3 + 2] = row[x * 3];
                            }
                        }
                        return rgb;
                    }
                    finally
                    {
                        bitmap.UnlockBits(locked);
                    }
                }
            }

            /// <summary>zlib format (RFC 1950): header, deflate data, Adler-32</summary>
            static byte[] Zlib(byte[] data)
            {
                var output = new MemoryStream();
                output.WriteByte(0x78);
                output.WriteByte(0x9C);
                using (var deflate = new DeflateStream(output, CompressionMode.Compress, true))
                {
                    deflate.Write(data, 0, data.Length);
                }
                uint a = 1, b = 0;
                foreach (var value in data)
                {
                    a = (a + value) % 65521;
                    b = (b + a) % 65521;
                }
                var adler = (b << 16) | a;
                output.WriteByte((byte)(adler >> 24));
                output.WriteByte((byte)(adler >> 16));
                output.WriteByte((byte)(adler >> 8));
                output.WriteByte((byte)adler);
                return output.ToArray();
            }

            /// <summary>the PDF file: catalog, page tree, and per page the page, its content and its image</summary>
            static byte[] Write(List<ImagePage> pages)
            {
                var output = new MemoryStream();
                var offsets = new List<long>();
                Action<string> text = t => { var b = Encoding.GetEncoding(28591).GetBytes(t); output.Write(b, 0, b.Length); };
                Func<double, string> n = v => v.ToString("0.###", CultureInfo.InvariantCulture);
                Action<string> obj = body => { offsets.Add(output.Position); text(string.Format("{0} 0 obj\n{1}\nendobj\n", offsets.Count, body)); };
                Action<string, byte[]> streamObj = (dict, bytes) =>
                {
                    offsets.Add(output.Position);
                    text(string.Format("{0} 0 obj\n{1} /Length {2} >>\nstream\n", offsets.Count, dict, bytes.Length));
                    output.Write(bytes, 0, bytes.Length);
                    text("\nendstream\nendobj\n");
                };

                text("%PDF-1.4\n%\u00E2\u00E3\u00CF\u00D3\n");
                obj("<< /Type /Catalog /Pages 2 0 R >>");
                var kids = string.Join(" ", pages.Select((p, k) => (3 + 3 * k) + " 0 R"));
                obj(string.Format("<< /Type /Pages /Kids [{0}] /Count {1} >>", kids, pages.Count));
                foreach (var p in pages)
                {
                    var number = offsets.Count + 1;
                    obj(string.Format("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0} {1}] /Resources << /XObject << /Im0 {2} 0 R >> >> /Contents {3} 0 R >>",
                        n(p.Width), n(p.Height), number + 2, number + 1));
                    streamObj("<<", Encoding.ASCII.GetBytes(string.Format("q {0} 0 0 {1} 0 0 cm /Im0 Do Q", n(p.Width), n(p.Height))));
                    streamObj(string.Format("<< /Type /XObject /Subtype /Image /Width {0} /Height {1} /ColorSpace {2} /BitsPerComponent 8 /Filter {3}",
                        p.PixelWidth, p.PixelHeight, p.ColorSpace, p.Filter), p.Data);
                }

                var xref = output.Position;
                text(string.Format("xref\n0 {0}\n0000000000 65535 f \n", offsets.Count + 1));
                foreach (var offset in offsets) text(offset.ToString("0000000000", CultureInfo.InvariantCulture) + " 00000 n \n");
                text(string.Format("trailer\n<< /Size {0} /Root 1 0 R >>\nstartxref\n{1}\n%%EOF\n", offsets.Count + 1, xref));
                return output.ToArray();
            }
        }
    }
}
