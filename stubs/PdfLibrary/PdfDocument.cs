// Stand-in for the commercial PDF library that 003 ObdeRen uses, holding only the members that
// Document.cs calls. Reading the PDF (pages, page sizes, images) is handed on to PdfPig; drawing a
// page is a renderer's work, so a page is drawn as a blank image of the page's pixel size at the
// asked resolution, in the background colour.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using UglyToad.PdfPig.Content;

namespace BitMiracle.Docotic.Pdf
{
    public class PdfDocument
    {
        private readonly UglyToad.PdfPig.PdfDocument document;

        public PdfDocument(string path)
        {
            document = UglyToad.PdfPig.PdfDocument.Open(path);
            Pages = new PdfPageCollection(document);
            Images = new PdfImageCollection(document);
        }

        public PdfPageCollection Pages { get; }

        public PdfImageCollection Images { get; }

        public void Clear()
        {
            document.Dispose();
        }
    }

    public class PdfPageCollection
    {
        private readonly UglyToad.PdfPig.PdfDocument document;

        internal PdfPageCollection(UglyToad.PdfPig.PdfDocument document)
        {
            this.document = document;
        }

        public int Count => document.NumberOfPages;

        /// <summary>Pages count from 0 here and from 1 in PdfPig.</summary>
        public PdfPage this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException(nameof(index));
                return new PdfPage(document.GetPage(index + 1));
            }
        }
    }

    public class PdfPage
    {
        private readonly Page page;

        internal PdfPage(Page page)
        {
            this.page = page;
        }

        /// <summary>Width in points, at the canvas resolution of 72 per inch.</summary>
        public double Width => page.Width;

        public double Height => page.Height;

        public PdfCanvas Canvas { get; } = new PdfCanvas();

        public void Save(string path, PdfDrawOptions options)
        {
            if (options.Format != PdfDrawFormat.Png)
                throw new NotSupportedException("Only PNG is drawn.");
            int width = (int)Math.Round(Width / Canvas.Resolution * options.HorizontalResolution);
            int height = (int)Math.Round(Height / Canvas.Resolution * options.VerticalResolution);
            using (var bitmap = new Bitmap(width, height))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                    graphics.Clear(options.BackgroundColor?.Color ?? Color.Transparent);
                bitmap.Save(path, ImageFormat.Png);
            }
        }
    }

    public class PdfCanvas
    {
        public double Resolution => 72;
    }

    public class PdfImageCollection
    {
        private readonly UglyToad.PdfPig.PdfDocument document;
        private List<IPdfImage> images;

        internal PdfImageCollection(UglyToad.PdfPig.PdfDocument document)
        {
            this.document = document;
        }

        private List<IPdfImage> All => images ?? (images = document.GetPages().SelectMany(page => page.GetImages()).ToList());

        public int Count => All.Count;

        public PdfImage this[int index] => new PdfImage(All[index]);
    }

    public class PdfImage
    {
        private readonly IPdfImage image;

        internal PdfImage(IPdfImage image)
        {
            this.image = image;
        }

        /// <summary>
        /// Writes the image in its own format, a JPEG as .jpg and others as .png, and returns the
        /// path it wrote.
        /// </summary>
        public string Save(string pathNoExt)
        {
            byte[] raw = image.RawBytes.ToArray();
            if (raw.Length > 2 && raw[0] == 0xFF && raw[1] == 0xD8)
            {
                File.WriteAllBytes(pathNoExt + ".jpg", raw);
                return pathNoExt + ".jpg";
            }
            byte[] png;
            if (!image.TryGetPng(out png))
                throw new NotSupportedException("The image can't be converted to PNG.");
            File.WriteAllBytes(pathNoExt + ".png", png);
            return pathNoExt + ".png";
        }
    }

    public class PdfDrawOptions
    {
        private PdfDrawOptions()
        {
        }

        public static PdfDrawOptions Create()
        {
            return new PdfDrawOptions();
        }

        public PdfRgbColor BackgroundColor { get; set; }

        public double HorizontalResolution { get; set; } = 72;

        public double VerticalResolution { get; set; } = 72;

        public PdfDrawFormat Format { get; set; } = PdfDrawFormat.Png;
    }

    public class PdfRgbColor
    {
        public PdfRgbColor(int red, int green, int blue)
        {
            Color = Color.FromArgb(red, green, blue);
        }

        internal Color Color { get; }
    }

    public enum PdfDrawFormat
    {
        Png
    }
}
