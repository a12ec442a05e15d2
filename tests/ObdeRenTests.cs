/*
 * Checks the PDF wrapper Document against small PDFs that PdfPig writes on the fly. Opened puts a
 * parsed PDF into the document's private field directly, so page, image and export calls can be
 * tested without a successful init; the init test covers only refusal. Every PDF goes into a fresh
 * temporary folder, so tests share no files.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using ObdeRen;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Writer;
using Xunit;

namespace Mitavan.Tests
{
    public class ObdeRenTests
    {
        /// <summary>
        /// A one-page US Letter PDF (612 x 792 points), holding one 20 x 10 PNG image when asked.
        /// </summary>
        static string WritePdf(bool withImage)
        {
            var builder = new PdfDocumentBuilder();
            var page = builder.AddPage(PageSize.Letter);
            if (withImage)
            {
                using (var bitmap = new Bitmap(20, 10))
                using (var png = new MemoryStream())
                {
                    bitmap.Save(png, ImageFormat.Png);
                    // The image is 20 x 10 pixels, but it is placed in a 200 x 100 point
                    // rectangle; the export test expects the stored pixel size, not the size drawn
                    // on the page.
                    page.AddPng(png.ToArray(), new PdfRectangle(100, 100, 300, 200));
                }
            }
            // A new folder per call lets one test write several PDFs without them overwriting each
            // other.
            string path = Path.Combine(TestEnv.NewDir("pdf"), "document.pdf");
            File.WriteAllBytes(path, builder.Build());
            return path;
        }

        /// <summary>
        /// Gives the document its opened PDF the way a successful init would.
        /// </summary>
        static Document Opened(string path)
        {
            var document = new Document();
            // Setting the private field stands in for init, which the first test shows returns
            // false here; if the field is renamed, GetField returns null and SetValue throws.
            typeof(Document).GetField("pdf_", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(document, new BitMiracle.Docotic.Pdf.PdfDocument(path));
            return document;
        }

        [Fact]
        public void InitRefusesTheLicenceKeyAndFilesThatAreNotPdfs()
        {
            // Both calls must fail: a well-formed PDF with this key, and a file that only has a
            // .pdf name.
            Assert.False(new Document().init(WritePdf(false), "ANY-LICENSE-KEY"));
            Assert.False(new Document().init(TestEnv.Write(TestEnv.NewDir("pdf"), "note.pdf", "not a PDF"), "ANY-LICENSE-KEY"));
        }

        [Fact]
        public void PagesAreCountedMeasuredInMetresAndDrawnAtTheAskedResolution()
        {
            var document = Opened(WritePdf(false));
            Assert.Equal(1, document.pageCount());
            // Sizes come back in metres: 612 points / 72 = 8.5 inches = 0.2159 m, and 792 points =
            // 11 inches = 0.2794 m, checked to four decimals.
            Assert.Equal(0.2159, document.pageWidth(0), 4);
            Assert.Equal(0.2794, document.pageHeight(0), 4);

            string png = Path.Combine(TestEnv.NewDir("page"), "page.png");
            Assert.True(document.extractPage(0, png, 144));
            using (var image = Image.FromFile(png))
            {
                Assert.Equal(ImageFormat.Png, image.RawFormat);
                // At 144 dots per inch the page is 8.5 × 144 = 1224 by 11 × 144 = 1584 pixels.
                Assert.Equal(new Size(1224, 1584), image.Size);
                // A point near the middle of the empty page must be drawn opaque white.
                Assert.Equal(Color.White.ToArgb(), ((Bitmap)image).GetPixel(600, 800).ToArgb());
            }
            // Index 1 is past the last page of a one-page document, so extraction reports failure
            // instead of throwing.
            Assert.False(document.extractPage(1, png, 144));
            document.uninit();
        }

        [Fact]
        public void ImagesAreCountedAndExported()
        {
            var document = Opened(WritePdf(true));
            Assert.Equal(1, document.imageCount());
            string pathNoExt = Path.Combine(TestEnv.NewDir("image"), "image0");
            // The caller gives the path without an extension; the returned path adds a dot and an
            // extension, which the next line checks.
            string written = document.extractImage(0, pathNoExt);
            Assert.StartsWith(pathNoExt + ".", written);
            using (var image = Image.FromFile(written))
                Assert.Equal(new Size(20, 10), image.Size);
            // An image index past the end gives an empty string rather than a path.
            Assert.Equal("", document.extractImage(1, pathNoExt));
            Assert.Equal(0, Opened(WritePdf(false)).imageCount());
        }
    }
}
