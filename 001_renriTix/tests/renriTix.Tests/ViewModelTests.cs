using System;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using renriTix.Models;
using renriTix.ViewModels;
using Xunit;

namespace renriTix.Tests
{
    public class ViewModelTests
    {
        /// <summary>
        /// Builds a one-page document, applies the protection and returns the saved bytes, so each
        /// test reads back exactly what a file on disk would hold.
        /// </summary>
        static byte[] ProtectAndSave(DocumentProtection protection)
        {
            PdfDocument pdf = new PdfDocument();
            pdf.AddPage();
            MainViewModel.Protect(pdf, protection);
            using (MemoryStream stream = new MemoryStream())
            {
                pdf.Save(stream, false);
                return stream.ToArray();
            }
        }

        [Fact]
        public void ProtectWritesPasswordsAndPermissionsIntoTheSavedPdf()
        {
            // Only PermitExtractContent is granted here; every permission not set stays denied.
            byte[] saved = ProtectAndSave(new DocumentProtection { OwnerPassword = "owner", AdvancedConfig = true, UserPassword = "user", PermitExtractContent = true });

            // A user password is set, so opening without any password must fail.
            Assert.Throws<PdfReaderException>(() => PdfReader.Open(new MemoryStream(saved), PdfDocumentOpenMode.Import));
            PdfDocument opened = PdfReader.Open(new MemoryStream(saved), "user", PdfDocumentOpenMode.Import);
            Assert.True(opened.SecuritySettings.PermitExtractContent);
            // PermitPrint was never set, so the reader reports it as denied.
            Assert.False(opened.SecuritySettings.PermitPrint);
            // Unprotecting needs the owner password; saved again, the PDF has no encryption.
            Assert.Throws<PdfReaderException>(() => PdfReader.Open(new MemoryStream(saved), "user", PdfDocumentOpenMode.Modify));
            using (MemoryStream unprotected = new MemoryStream())
            {
                PdfReader.Open(new MemoryStream(saved), "owner", PdfDocumentOpenMode.Modify).Save(unprotected, false);
                // Opening without a password in Modify mode would throw if any encryption
                // remained.
                Assert.Equal(1, PdfReader.Open(new MemoryStream(unprotected.ToArray()), PdfDocumentOpenMode.Modify).PageCount);
            }
        }

        [Fact]
        public void ProtectWithoutAdvancedConfigIgnoresTheUserPassword()
        {
            // AdvancedConfig is left false, so the user password is not applied.
            byte[] saved = ProtectAndSave(new DocumentProtection { OwnerPassword = "owner", UserPassword = "user" });

            // The file opens for reading with no password at all, yet changing it still needs the
            // owner password.
            Assert.Equal(1, PdfReader.Open(new MemoryStream(saved), PdfDocumentOpenMode.Import).PageCount);
            Assert.Throws<PdfReaderException>(() => PdfReader.Open(new MemoryStream(saved), PdfDocumentOpenMode.Modify));
        }

        [Fact]
        public void CreatePdfFromImagesMakesAPagePerReadableImageOfItsSize()
        {
            // A fresh folder per run keeps parallel or repeated runs from sharing images.
            string folder = Path.Combine(Path.GetTempPath(), "renriTix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string[] images = { Path.Combine(folder, "a.bmp"), Path.Combine(folder, "c.gif"), Path.Combine(folder, "b.bmp") };
            File.WriteAllBytes(images[0], Bitmap24(4, 2));
            File.WriteAllText(images[1], "GIF89a"); // a format PDFsharp does not read is left out
            File.WriteAllBytes(images[2], Bitmap24(3, 5));

            PdfDocument pdf = MainViewModel.CreatePdfFromImages(images);

            // The GIF is skipped. Pages[1] is b.bmp, so pages follow the input order. At 72 dpi
            // its 3 x 5 pixels become 3 x 5 points.
            Assert.Equal(2, pdf.PageCount);
            Assert.Equal(3, pdf.Pages[1].Width.Point, 3);
            Assert.Equal(5, pdf.Pages[1].Height.Point, 3);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void HasPdfFieldsTellsAPdfWithAFormFromOneWithout()
        {
            PdfDocument plain = new PdfDocument();
            plain.AddPage();
            Assert.False(new Document { File = plain }.HasPdfFields);

            PdfDocument form = new PdfDocument();
            form.AddPage();
            // A minimal hand-built form: one text field (/FT /Tx) with a name (/T). It is
            // registered as an object so /Fields can refer to it.
            PdfDictionary field = new PdfDictionary(form);
            field.Elements["/FT"] = new PdfName("/Tx");
            field.Elements["/T"] = new PdfString("name");
            form.Internals.AddObject(field);
            PdfDictionary acroForm = new PdfDictionary(form);
            acroForm.Elements["/Fields"] = new PdfArray(form, field);
            form.Internals.Catalog.Elements["/AcroForm"] = acroForm;
            using (MemoryStream stream = new MemoryStream())
            {
                // false leaves the stream open, because PdfReader reads the form back from it.
                form.Save(stream, false);
                PdfDocument opened = PdfReader.Open(stream, PdfDocumentOpenMode.Modify);
                Assert.True(new Document { File = opened }.HasPdfFields);
                Assert.Single(opened.AcroForm.Fields);
            }
        }

        [Fact]
        public void EditorNewEditAfterUndoLeavesNothingToRedo()
        {
            EditorViewModel editor = new EditorViewModel(new System.Collections.ObjectModel.ObservableCollection<Document>());
            ImagePage page = new ImagePage();
            editor.RotatePageLeft(page);
            editor.Undo();
            Assert.True(editor.CanRedo());

            // A new edit after Undo must clear the redo history. Redo then does nothing, and the
            // angle is the right turn alone (0 + 90).
            editor.RotatePageRight(page);
            editor.Redo();

            Assert.False(editor.CanRedo());
            Assert.Equal(90, page.RotationAngle);
        }

        [Fact]
        public void EditorDeleteAllKeepsRemovedPagesRemovedAndUndoRestoresTheOthers()
        {
            EditorViewModel editor = new EditorViewModel(new System.Collections.ObjectModel.ObservableCollection<Document>());
            ImagePage removed = new ImagePage(), kept = new ImagePage();
            editor.ImagePages.Add(removed);
            editor.ImagePages.Add(kept);
            // This page is marked before DeleteAllPages, so undoing the delete-all must not bring
            // it back.
            editor.DeletePage(removed);

            editor.DeleteAllPages();
            Assert.True(removed.ToBeRemoved && kept.ToBeRemoved);

            editor.Undo();
            Assert.True(removed.ToBeRemoved);
            Assert.False(kept.ToBeRemoved);
        }

        // A white 24-bit BMP of the given size, without resolution (72 dpi).
        static byte[] Bitmap24(int width, int height)
        {
            // BMP rows are padded to a multiple of 4 bytes: width 3 gives 9 bytes, padded to 12;
            // width 4 gives exactly 12.
            int row = (width * 3 + 3) / 4 * 4;
            // 54 bytes of headers: 14 for the file header and 40 for the info header.
            byte[] bytes = new byte[54 + row * height];
            bytes[0] = (byte)'B';
            bytes[1] = (byte)'M';
            // BitConverter writes in machine byte order; BMP needs little-endian, which holds on
            // little-endian machines.
            BitConverter.GetBytes(bytes.Length).CopyTo(bytes, 2);
            BitConverter.GetBytes(54).CopyTo(bytes, 10);
            BitConverter.GetBytes(40).CopyTo(bytes, 14);
            BitConverter.GetBytes(width).CopyTo(bytes, 18);
            // A positive height stores the rows bottom-up. The compression and resolution fields
            // stay zero.
            BitConverter.GetBytes(height).CopyTo(bytes, 22);
            BitConverter.GetBytes((short)1).CopyTo(bytes, 26);
            BitConverter.GetBytes((short)24).CopyTo(bytes, 28);
            // Sets every pixel byte, and the row padding too, to 255, giving white.
            for (int i = 54; i < bytes.Length; i++)
                bytes[i] = 255;
            return bytes;
        }
    }
}
