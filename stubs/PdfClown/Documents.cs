// Stands in for PdfClown's org.pdfclown.documents Document, Page, Pages, Information, RotationEnum and org.pdfclown.tools.PageManager; works through PDFsharp.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace org.pdfclown.documents
{
    public enum RotationEnum
    {
        Upward = 0,
        Rightward = 90,
        Downward = 180,
        Leftward = 270
    }

    public class Document
    {
        private readonly bool importable;
        private PdfDocument importCopy;

        internal PdfDocument PdfDocument { get; }

        public Pages Pages { get; }

        public Information Information { get; }

        internal Document(PdfDocument pdfDocument, bool importable)
        {
            PdfDocument = pdfDocument;
            this.importable = importable;
            Pages = new Pages(this);
            Information = new Information(pdfDocument.Info);
        }

        // PDFsharp imports pages only from a document opened for import: pages made here come from a saved copy (PDFsharp saves a document once).
        internal PdfPage ImportablePage(Page page)
        {
            if (importable)
            {
                return page.PdfPage;
            }
            if (importCopy == null)
            {
                MemoryStream stream = new MemoryStream();
                PdfDocument.Save(stream, false);
                importCopy = PdfReader.Open(stream, PdfDocumentOpenMode.Import);
            }
            // The saved copy is made once per document, so later content changes to a page do not
            // reach later imports, apart from rotation, which is copied each time. PdfClown clones
            // the page as it is at that moment.
            PdfPage copy = importCopy.Pages[Pages.IndexOf(page)];
            copy.Rotate = page.PdfPage.Rotate;
            return copy;
        }
    }

    public class Information
    {
        private readonly PdfDocumentInformation info;

        internal Information(PdfDocumentInformation info)
        {
            this.info = info;
        }

        public string Title
        {
            get { return info.Title; }
            set { info.Title = value; }
        }

        public string Creator
        {
            get { return info.Creator; }
            set { info.Creator = value; }
        }

        public string Producer
        {
            get { return info.Producer; }
            set { info.Elements.SetString("/Producer", value); }
        }
    }

    public class Page
    {
        internal Document Document { get; }

        internal PdfPage PdfPage { get; }

        internal Page(Document document, PdfPage pdfPage)
        {
            Document = document;
            PdfPage = pdfPage;
        }

        public Page(Document document, SizeF size) : this(document, new PdfPage(document.PdfDocument))
        {
            PdfPage.MediaBox = new PdfRectangle(new XRect(0, 0, size.Width, size.Height));
        }

        public SizeF Size
        {
            get { return new SizeF((float)PdfPage.MediaBox.Width, (float)PdfPage.MediaBox.Height); }
        }

        public RotationEnum Rotation
        {
            get { return (RotationEnum)PdfPage.Rotate; }
            set { PdfPage.Rotate = (int)value; }
        }
    }

    public class Pages
    {
        private readonly Document document;
        private readonly List<Page> pages = new List<Page>();

        internal Pages(Document document)
        {
            this.document = document;
            foreach (PdfPage pdfPage in document.PdfDocument.Pages)
            {
                pages.Add(new Page(document, pdfPage));
            }
        }

        public Page this[int index]
        {
            get { return pages[index]; }
        }

        internal int IndexOf(Page page)
        {
            return pages.IndexOf(page);
        }

        public void Add(Page page)
        {
            document.PdfDocument.AddPage(page.PdfPage);
            Added(page);
        }

        internal void Added(Page page)
        {
            pages.Add(page);
        }
    }
}

namespace org.pdfclown.tools
{
    public class PageManager
    {
        private readonly documents.Document document;

        public PageManager(documents.Document document)
        {
            this.document = document;
        }

        public void Add(IEnumerable<documents.Page> pages)
        {
            foreach (documents.Page page in pages)
            {
                PdfPage imported = document.PdfDocument.AddPage(page.Document.ImportablePage(page));
                document.Pages.Added(new documents.Page(document, imported));
            }
        }
    }
}
