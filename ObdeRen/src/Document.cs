/*
 * Exposes a PDF document to COM clients through a dual interface. init registers license data and
 * loads the file. The other calls read image and page counts, save embedded images, render pages
 * to PNG at a chosen DPI and report page size in meters. Every call after init works on the one
 * loaded PdfDocument, which uninit clears.
 */
using System;
using System.Runtime.InteropServices;
using BitMiracle.Docotic;
using BitMiracle.Docotic.Pdf;

namespace ObdeRen
{
    [Guid("E831FBF8-2D7C-4A66-8D92-63C3E5140DB2")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDocument {
        bool init(string path, string license);
        void uninit();
        int imageCount();
        string extractImage(int idx, string pathNoExt);
        int pageCount();
        bool extractPage(int idx, string path, double dpi);
        double pageWidth(int idx);
        double pageHeight(int idx);
    }

    [Guid("F53DEE91-07DD-43C7-A3C8-8E798EB2C26A")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ObdeRen.Document")]
    public class Document : IDocument {

        /// <summary>
        /// Set by init and cleared by uninit; every other member reads it, so each needs a
        /// successful init first.
        /// </summary>
        private PdfDocument pdf_;

        public Document() {
        }

        /// <summary>
        /// Any exception from license registration or loading yields false and leaves pdf_ as it
        /// was.
        /// </summary>
        public bool init(string path, string license) {
            try {
                LicenseManager.AddLicenseData(license);
                pdf_ = new PdfDocument(path);
            } catch {
                return false;
            }
            return true;
        }

        public void uninit() {
            pdf_.Clear();
            pdf_ = null;
        }

        public int imageCount() {
            return pdf_.Images.Count;
        }

        /// <summary>
        /// Returns the path that Save reports, or an empty string if the index or the write fails.
        /// </summary>
        public string extractImage(int idx, string pathNoExt) {
            try {
                return pdf_.Images[idx].Save(pathNoExt);
            } catch {
                return "";
            }
        }

        public int pageCount() {
            return pdf_.Pages.Count;
        }

        /// <summary>
        /// Renders on a white background with dpi as both resolutions; any exception gives false.
        /// </summary>
        public bool extractPage(int idx, string path, double dpi) {
            PdfDrawOptions options = PdfDrawOptions.Create();
            options.BackgroundColor = new PdfRgbColor(255, 255, 255);
            options.HorizontalResolution = dpi;
            options.VerticalResolution = dpi;
            options.Format = PdfDrawFormat.Png;
            try {
                pdf_.Pages[idx].Save(path, options);
            } catch (Exception) {
                return false;
            }
            return true;
        }

        public double pageWidth(int idx) {
            PdfPage page = pdf_.Pages[idx];
            // Width over the canvas resolution gives inches, and 0.0254 turns inches into meters:
            // at a resolution of 72, a width of 612 is 8.5 inches, giving 0.2159.
            return 0.0254 * page.Width / page.Canvas.Resolution;
        }

        public double pageHeight(int idx) {
            PdfPage page = pdf_.Pages[idx];
            return 0.0254 * page.Height / page.Canvas.Resolution;
        }

    }
}
