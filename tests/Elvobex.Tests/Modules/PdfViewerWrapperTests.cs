using System;
using System.IO;
using System.Linq;
using Elvobex.PDFXChangeWrapper;
using Elvobex.Tests.Office;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace Elvobex.Tests.Modules
{
    /// <summary>
    /// The viewer's document operations through the PDF-XChange wrapper (014) on PDF files made here, each page known by
    /// its width. The wrapper is a WinForms control: under Mono it needs a display (the Office tests' Xvfb).
    /// </summary>
    public class PdfViewerWrapperTests : IClassFixture<OfficePluginTests.XDisplay>, IDisposable
    {
        private readonly string _Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pdfwrapper_" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(_Folder, true);
        }

        private string MakePdf(string Name, params int[] Widths)
        {
            var Document = new PdfDocument();
            foreach (int Width in Widths)
                Document.AddPage().Width = XUnit.FromPoint(Width);
            string File = Path.Combine(_Folder, Name);
            Document.Save(File);
            return File;
        }

        private static int[] Widths(string File)
        {
            return PdfReader.Open(File, PdfDocumentOpenMode.Import).Pages.Cast<PdfPage>().Select(n => (int)n.Width.Point).ToArray();
        }

        [Fact]
        public void The_wrapper_counts_a_two_page_pdf_and_inserts_extracts_and_deletes_its_pages()
        {
            string Two = MakePdf("two.pdf", 100, 200);
            string Into = MakePdf("into.pdf", 300);
            using (var Wrapper = new PDFXChangeViewerWrapperControl())
            {
                // As the viewer controller's non-GUI view counts a file's pages when it is attached, and as the wrapper
                // counts a named file's.
                Assert.True(Wrapper.OpenDocument(Two, false));
                Assert.Equal(2, Wrapper.Get_Documents_Pages_Count(Wrapper.Documents_Active));
                Wrapper.CloseAllDocuments(false);
                Assert.Equal(2, Wrapper.GetPageCount(Two));

                // The second page goes before the first of the other file, which is saved with it.
                Assert.True(Wrapper.InsertDocumentPages(Two, Into, "2", 0));
                Assert.Equal(new[] { 200, 300 }, Widths(Into));

                // Into a one-page blank document all pages are appended and the blank page is deleted.
                string Blank = MakePdf("blank.pdf", 50);
                Assert.True(Wrapper.InsertDocumentPages(Two, Blank, "", -1, true));
                Assert.Equal(new[] { 100, 200 }, Widths(Blank));

                string Extracted = Path.Combine(_Folder, "extracted.pdf");
                Assert.True(Wrapper.ExtractDocumentPages(Into, Extracted, "2"));
                Assert.Equal(new[] { 300 }, Widths(Extracted));
                Assert.Equal(0, Wrapper.GetDocumentsCount());
            }
        }
    }
}
