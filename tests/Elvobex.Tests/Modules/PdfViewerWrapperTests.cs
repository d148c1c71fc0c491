using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Elvobex.Common;
using Elvobex.PDFXChangeWrapper;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Module.Viewer;
using Elvobex.Tests.Office;
using Elvobex.Tools;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace Elvobex.Tests.Modules
{
    /// <summary>
    /// The viewer's document operations through the PDF-XChange wrapper (014) on PDF files made here, each page known by
    /// its width. The wrapper is a WinForms control: under Mono it needs a display (the Office tests' Xvfb). Besides, the
    /// viewer controller's XFDF of a document's stored annotations.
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

        /// <summary>
        /// The viewer controller loads a document's stored annotations into the XFDF that the viewer reads, deleting
        /// them from the repository as the viewer does outside out-of-band mode: another user's private annotation
        /// stays out of the file and in the repository, so that a save can't store it as the current user's.
        /// </summary>
        [Fact]
        public void Loading_the_annotations_with_deleting_leaves_another_users_private_annotation_stored()
        {
            var Services = new ModuleServices();
            foreach (Type Service in new[] { typeof(INFRepositoryClientService), typeof(INFSystemClientService), typeof(INFProjectController), typeof(INFCommandManager) })
                typeof(ModuleServices).GetMethod("Stand").MakeGenericMethod(Service).Invoke(Services, null);
            NFDocument Document = NFDocument.GetInstance();
            NFFile Pdf = NFFile.GetInstance();
            Pdf.Name = "Vertrag";
            Pdf.Extension = ".pdf";
            Document.AddFile(Pdf);
            NFAnnotation Own = Annotation(NFAnnotationType.FreePrivatePdfAnnotations, NFSystemTools.GetExecutingUsername(), "$NFFreePrivateAnnotation__mine");
            NFAnnotation Others = Annotation(NFAnnotationType.FreePrivatePdfAnnotations, "someone-else", "$NFFreePrivateAnnotation__theirs");
            NFAnnotation Public = Annotation(NFAnnotationType.FreePublicPdfAnnotations, "", "$NFFreePublicAnnotation__all");
            foreach (NFAnnotation Stored in new[] { Own, Others, Public })
                Pdf.AddAnnotation(Stored);
            List<Guid> Deleted = null;
            Services.Answers["GetDocument"] = Args => Document;
            Services.Answers["DeleteAnnotations"] = Args => { Deleted = ((IEnumerable<Guid>)Args[2]).ToList(); return true; };
            string Xfdf = Path.Combine(_Folder, "annotations.xfdf");

            Assert.True(new NFViewerController().LoadAnnotationsAsXfdfFile("", Guid.NewGuid(), Document.Id, true, Xfdf));

            Assert.Equal(new[] { Own.Id, Public.Id }, Deleted);
            Assert.Equal(new[] { "$NFFreePrivateAnnotation__mine", "$NFFreePublicAnnotation__all" },
                XDocument.Load(Xfdf).Descendants().Select(n => (string)n.Attribute("name")).Where(n => n != null).ToArray());
        }

        private static NFAnnotation Annotation(NFAnnotationType Type, string Owner, string Name)
        {
            NFAnnotation Annotation = NFAnnotation.GetInstance(Guid.Empty);
            Annotation.LogicalType = (int)Type;
            Annotation.Name = Owner;
            Annotation.ContentText = "<annots><text xmlns=\"http://ns.adobe.com/xfdf/\" name=\"" + Name + "\" /></annots>";
            return Annotation;
        }
    }
}
