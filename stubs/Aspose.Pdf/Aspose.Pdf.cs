// Stand-in for Aspose.Pdf, a paid library that no registry serves here. It holds only the
// members that solsaRo calls. The licence check stays in force: SetLicense always refuses.
// PdfViewer prints for real, but renders no PDF: each printed page carries the text of its PDF
// page, read with PdfPig.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using UglyToad.PdfPig;

namespace Aspose.Pdf
{
    public class License
    {
        public void SetLicense(string licenseName)
        {
            throw new InvalidOperationException("Aspose.Pdf: the licence '" + licenseName + "' is not accepted (stand-in, no licence available).");
        }
    }
}

namespace Aspose.Pdf.Facades
{
    public class PdfViewer
    {
        private List<string> _Pages;

        public void BindPdf(string inputFile)
        {
            using (var document = PdfDocument.Open(inputFile))
            {
                _Pages = document.GetPages().Select(c => string.Join(" ", c.GetWords().Select(w => w.Text))).ToList();
            }
        }

        /// <summary>
        /// Prints the bound pages, or the range FromPage to ToPage where PrintRange is SomePages,
        /// on the given printer; the copies are the printer's.
        /// </summary>
        public void PrintDocumentWithSettings(PageSettings pageSettings, PrinterSettings printerSettings)
        {
            int from = 1;
            int to = _Pages.Count;
            if (printerSettings.PrintRange == PrintRange.SomePages)
            {
                from = Math.Max(from, printerSettings.FromPage);
                to = Math.Min(to, printerSettings.ToPage);
            }

            if (from > to)
                throw new ArgumentOutOfRangeException(nameof(printerSettings), "No page to print between " + from + " and " + to + ".");

            int page = from;
            using (var document = new PrintDocument())
            using (var font = new Font(FontFamily.GenericSansSerif, 12))
            {
                document.PrinterSettings = printerSettings;
                document.DefaultPageSettings = pageSettings;
                document.PrintPage += (s, e) =>
                {
                    e.Graphics.DrawString(_Pages[page - 1], font, Brushes.Black, e.MarginBounds);
                    page++;
                    e.HasMorePages = page <= to;
                };
                document.Print();
            }
        }

        public void Close()
        {
            _Pages = null;
        }
    }
}
