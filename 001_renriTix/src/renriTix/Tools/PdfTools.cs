/*
 * Renders each page of a Document's PDF into a WPF bitmap and pairs it with the matching PdfSharp
 * page as an ImagePage. It then attaches the editable AcroForm fields to the image page they sit
 * on, and finally opens the file with exclusive access. The public entry uses the Pdfium path on a
 * worker thread and passes every document and collection update to the UI dispatcher; the
 * Windows.Data.Pdf path does the same steps on the calling thread. In both paths the field pass
 * runs after all pages are added, because it matches fields against document.ImagePages.
 * UnlockFile releases what LockFile opened.
 */
using renriTix.Models;
using org.pdfclown.documents.contents.entities;
using PdfiumViewer;
using PdfSharp.Pdf;
using PdfSharp.Pdf.AcroForms;
using PdfSharp.Pdf.Advanced;
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using System.Windows;
using Windows.Data.Pdf;
using Windows.Storage;
using Windows.Storage.Streams;

namespace renriTix.Tools
{
  public class PdfTools
  {
    public PdfTools()
    {
    }

    public static async Task ConvertPdfToImagesAndFillArrayAsync(
      Document document,
      ObservableCollection<ImagePage> imagesContainer)
    {
      await PdfTools.ThePdfiumWay(document, imagesContainer);
    }

    private static async Task TheWindowsApiWay(
      Document document,
      ObservableCollection<ImagePage> imagesContainer)
    {
      StorageFile file = await StorageFile.GetFileFromPathAsync(document.Path);
      using (IRandomAccessStreamWithContentType fileStream = await file.OpenReadAsync())
      {
        Windows.Data.Pdf.PdfDocument pdfDocument = await Windows.Data.Pdf.PdfDocument.LoadFromStreamAsync(fileStream, document.Password);
        await PdfTools.convertAndIncludeImages(document, imagesContainer, pdfDocument);
        PdfTools.ProcessAcroFields(document);
        PdfTools.LockFile(document);
      }
    }

    private static async Task ThePdfiumWay(
      Document document,
      ObservableCollection<ImagePage> imagesContainer)
    {
      // Rendering runs off the calling thread, and LockFile runs on the worker once every page and
      // field is in place.
      await Task.Run(() =>
      {
        PdfTools.ProcessImagePages(document, imagesContainer);
        // Dispatcher.Invoke is synchronous, so every AddImagePage queued before this has finished
        // when the field pass reads ImagePages.
        Application.Current.Dispatcher.Invoke(() => PdfTools.ProcessAcroFields(document));
        PdfTools.LockFile(document);
      });
    }

    private static void ProcessImagePages(
      Document document,
      ObservableCollection<ImagePage> imagesContainer)
    {
      PdfiumViewer.PdfDocument pdfiumDocument = PdfiumViewer.PdfDocument.Load(document.Path, document.Password);
      for (int pageNumber = 0; pageNumber < pdfiumDocument.PageCount; ++pageNumber)
      {
        // Pages render at three times their size in page units at 96 dpi, and the cast applies
        // before the multiply: a 612.5 by 792 page gives 612 * 3 = 1836 by 2376 pixels.
        System.Drawing.Image fromPdfium = pdfiumDocument.Render(pageNumber, (int) pdfiumDocument.PageSizes[pageNumber].Width * 3, (int) pdfiumDocument.PageSizes[pageNumber].Height * 3, 96f, 96f, false);
        System.Windows.Media.Imaging.BitmapImage imageSourceFromPdfium = new System.Windows.Media.Imaging.BitmapImage();
        using (MemoryStream memoryStream = new MemoryStream())
        {
          fromPdfium.Save(memoryStream, ImageFormat.Png);
          memoryStream.Position = 0L;
          imageSourceFromPdfium.BeginInit();
          // OnLoad decodes the PNG fully during EndInit, so the bitmap survives the stream's
          // disposal. Freeze lets the UI thread use a bitmap created on this worker thread.
          imageSourceFromPdfium.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
          imageSourceFromPdfium.StreamSource = memoryStream;
          imageSourceFromPdfium.EndInit();
          imageSourceFromPdfium.Freeze();
        }
        fromPdfium.Dispose();
        ImagePage imagePage = new ImagePage()
        {
          PdfPage = document.File.Pages[pageNumber],
          Image = imageSourceFromPdfium,
          Index = pageNumber
        };
        // Invoke blocks until the page is added, so pages reach the document and the container in
        // index order.
        Application.Current.Dispatcher.Invoke(() => document.AddImagePage(imagePage));
        if (imagesContainer != null)
          Application.Current.Dispatcher.Invoke(() => imagesContainer.Add(imagePage));
      }
      pdfiumDocument.Dispose();
    }

    private static void ProcessAcroFields(Document document)
    {
      if (!document.HasPdfFields)
        return;
      PdfAcroForm acroForm = document.File.AcroForm;
      if (acroForm == null)
        return;
      foreach (string descendantName in acroForm.Fields.DescendantNames)
      {
        PdfAcroField fromCollection = acroForm.Fields[descendantName];
        // Read-only fields are never attached, so they get no editing entry.
        if (!fromCollection.ReadOnly)
        {
          // /Rect gives the field's rectangle on the page, and /P names its page. The field is
          // added to each image page whose PdfSharp page has that same reference.
          PdfRectangle rectangle = fromCollection.Elements.GetRectangle("/Rect");
          PdfReference reference = fromCollection.Elements.GetReference("/P");
          for (int index = 0; index < document.ImagePages.Count; ++index)
          {
            ImagePage imagePage = document.ImagePages[index];
            if (imagePage.PdfPage.Reference == reference)
            {
              PdfField field = new PdfField()
              {
                Field = fromCollection,
                FieldRectangle = rectangle
              };
              PdfTools.SetTypeAndValue(field);
              imagePage.AddField(field);
            }
          }
        }
      }
    }

    public static void SetTypeAndValue(PdfField pdfField)
    {
      if (pdfField.Field is PdfTextField)
      {
        pdfField.FieldType = PdfFieldType.Text;
        pdfField.ValueText = ((PdfTextField) pdfField.Field).Text;
        // A text value made of a single NUL character is shown as empty.
        if (pdfField.ValueText == "\u0000")
          pdfField.ValueText = "";
      }
      else if (pdfField.Field is PdfCheckBoxField)
      {
        pdfField.FieldType = PdfFieldType.CheckBox;
        pdfField.ValueBool = ((PdfCheckBoxField) pdfField.Field).Checked;
      }
      else
        pdfField.FieldType = PdfFieldType.NotSupported;
      // Clearing the flag marks the freshly loaded value as unedited.
      pdfField.FieldValueChanged = false;
    }

    private static async Task convertAndIncludeImages(
      Document document,
      ObservableCollection<ImagePage> imagesContainer,
      Windows.Data.Pdf.PdfDocument doc)
    {
      // Throws when no loaded document is passed in, before any page is read.
      if (doc == null)
        throw new Exception("You need a loaded PdfDocument to convert to image pages");
      for (uint index = 0; index < doc.PageCount; ++index)
      {
        using (Windows.Data.Pdf.PdfPage pdfPage = doc.GetPage(index))
        {
          // Unlike the Pdfium path, these bitmaps are not frozen and are added without the
          // dispatcher, so this path belongs on the UI thread.
          System.Windows.Media.Imaging.BitmapImage source = await PdfTools.convertPageToBitmap(pdfPage);
          ImagePage imagePage = new ImagePage()
          {
            PdfPage = document.File.Pages[(int) index],
            Image = source,
            Index = (int) index
          };
          document.AddImagePage(imagePage);
          if (imagesContainer != null)
            imagesContainer.Add(imagePage);
        }
      }
    }

    private static async Task<System.Windows.Media.Imaging.BitmapImage> convertPageToBitmap(
      Windows.Data.Pdf.PdfPage page)
    {
      System.Windows.Media.Imaging.BitmapImage image = new System.Windows.Media.Imaging.BitmapImage();
      using (InMemoryRandomAccessStream memoryRandomAccessStream = new InMemoryRandomAccessStream())
      {
        await page.RenderToStreamAsync(memoryRandomAccessStream);
        image.BeginInit();
        // OnLoad is needed because the render stream is disposed when the using block ends.
        image.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
        image.StreamSource = memoryRandomAccessStream.AsStream();
        image.EndInit();
      }
      return image;
    }

    /// <summary>
    /// FileShare.None keeps the file from being opened by anyone else while the document is loaded.
    /// </summary>
    public static void LockFile(Document document) => document.ActualFile = new FileStream(document.Path, FileMode.Open, FileAccess.Read, FileShare.None);

    /// <summary>
    /// Setting ActualFile to null makes repeated calls harmless no-ops.
    /// </summary>
    public static void UnlockFile(Document document)
    {
      if (document.ActualFile == null)
        return;
      document.ActualFile.Dispose();
      document.ActualFile = null;
    }

    public static org.pdfclown.documents.contents.entities.Image LoadPdfClownImage(string path)
    {
      System.Drawing.Image image = System.Drawing.Image.FromFile(path);
      // The JPEG encoder gets maximum quality plus scan and render method parameters.
      EncoderParameters encoderParameters = new EncoderParameters(3);
      encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 100L);
      encoderParameters.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.ScanMethod, (byte) 7);
      encoderParameters.Param[2] = new EncoderParameter(System.Drawing.Imaging.Encoder.RenderMethod, (byte) 12);
      MemoryStream memoryStream = new MemoryStream();
      ImageCodecInfo encoder = null;
      int index;
      // The scan keeps the last encoder whose MIME type is image/jpeg.
      for (index = 0; index < ImageCodecInfo.GetImageEncoders().Length; ++index)
      {
        if (ImageCodecInfo.GetImageEncoders()[index].MimeType.Equals("image/jpeg"))
          encoder = ImageCodecInfo.GetImageEncoders()[index];
      }
      image.Save(memoryStream, encoder, encoderParameters);
      image.Dispose();
      // The stream is rewound so that PDF Clown reads the JPEG from its first byte.
      memoryStream.Position = 0L;
      return org.pdfclown.documents.contents.entities.Image.Get(memoryStream);
    }
  }
}
