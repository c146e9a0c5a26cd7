// Stands in for PdfiumViewer.PdfDocument: loads a PDF and renders its pages through Docnet.Core (pdfium).
using Docnet.Core;
using Docnet.Core.Converters;
using Docnet.Core.Models;
using Docnet.Core.Readers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace PdfiumViewer
{
  public class PdfDocument : IDisposable
  {
    private byte[] bytes;
    private readonly string password;

    private PdfDocument(byte[] bytes, string password)
    {
      this.bytes = bytes;
      this.password = password;
      List<SizeF> sizes = new List<SizeF>();
      using (IDocReader reader = DocLib.Instance.GetDocReader(bytes, password, new PageDimensions(1.0)))
      {
        for (int page = 0; page < reader.GetPageCount(); ++page)
        {
          using (IPageReader pageReader = reader.GetPageReader(page))
            sizes.Add(new SizeF(pageReader.GetPageWidth(), pageReader.GetPageHeight()));
        }
      }
      PageSizes = sizes;
    }

    public static PdfDocument Load(string path, string password)
    {
      return new PdfDocument(File.ReadAllBytes(path), password);
    }

    public int PageCount => PageSizes.Count;

    /// <summary>Page sizes in points.</summary>
    public IList<SizeF> PageSizes { get; }

    public Image Render(int page, int width, int height, float dpiX, float dpiY, bool forPrinting)
    {
      // This stub keeps the page's aspect ratio, so the bitmap can be smaller than width by height
      // on one side. PdfiumViewer returns a bitmap of exactly width by height.
      double scale = Math.Min(width / PageSizes[page].Width, height / PageSizes[page].Height);
      RenderFlags flags = forPrinting ? RenderFlags.RenderAnnotations | RenderFlags.RenderForPrinting : RenderFlags.RenderAnnotations;
      using (IDocReader reader = DocLib.Instance.GetDocReader(bytes, password, new PageDimensions(scale)))
      using (IPageReader pageReader = reader.GetPageReader(page))
      {
        byte[] bgra = pageReader.GetImage(new NaiveTransparencyRemover(255, 255, 255), flags);
        Bitmap bitmap = new Bitmap(pageReader.GetPageWidth(), pageReader.GetPageHeight(), PixelFormat.Format32bppArgb);
        BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
        for (int row = 0; row < bitmap.Height; ++row)
          Marshal.Copy(bgra, row * bitmap.Width * 4, data.Scan0 + row * data.Stride, bitmap.Width * 4);
        bitmap.UnlockBits(data);
        bitmap.SetResolution(dpiX, dpiY);
        return bitmap;
      }
    }

    public void Dispose()
    {
      bytes = null;
    }
  }
}
