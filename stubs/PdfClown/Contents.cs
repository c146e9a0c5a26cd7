// Stands in for PdfClown's org.pdfclown.documents.contents Image (entities), XObject (xObjects) and PrimitiveComposer (composition); works through PDFsharp.
using System.Drawing;
using PdfSharp.Drawing;

namespace org.pdfclown.documents.contents.entities
{
    public class Image
    {
        private readonly XImage image;

        private Image(XImage image)
        {
            this.image = image;
        }

        public static Image Get(System.IO.Stream stream)
        {
            return new Image(XImage.FromStream(stream));
        }

        public int Width
        {
            get { return image.PixelWidth; }
        }

        public int Height
        {
            get { return image.PixelHeight; }
        }

        /// <summary>
        /// The context document is ignored here, while PdfClown's ToXObject builds the XObject
        /// inside that document.
        /// </summary>
        public xObjects.XObject ToXObject(Document context)
        {
            return new xObjects.XObject(image, new SizeF(Width, Height));
        }
    }
}

namespace org.pdfclown.documents.contents.xObjects
{
    public class XObject
    {
        internal XImage Image { get; }

        public SizeF Size { get; }

        internal XObject(XImage image, SizeF size)
        {
            Image = image;
            Size = size;
        }
    }
}

namespace org.pdfclown.documents.contents.composition
{
    public class PrimitiveComposer
    {
        private readonly XGraphics graphics;

        public PrimitiveComposer(Page page)
        {
            graphics = XGraphics.FromPdfPage(page.PdfPage);
        }

        // Draws the object at its own size, its top-left corner at location.
        public void ShowXObject(xObjects.XObject xObject, PointF location)
        {
            graphics.DrawImage(xObject.Image, location.X, location.Y, xObject.Size.Width, xObject.Size.Height);
        }

        public void Flush()
        {
            graphics.Dispose();
        }
    }
}
