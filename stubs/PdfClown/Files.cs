// Stands in for PdfClown's org.pdfclown.files.File, SerializationModeEnum and org.pdfclown.bytes.Stream; works through PDFsharp.
using System;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace org.pdfclown.files
{
    public enum SerializationModeEnum
    {
        Standard
    }

    public class File : IDisposable
    {
        private readonly bytes.Stream source;

        public documents.Document Document { get; }

        public File()
        {
            Document = new documents.Document(new PdfDocument(), false);
        }

        public File(bytes.Stream stream)
        {
            source = stream;
            // The document is opened for import only, so PDFsharp refuses to save a file read this
            // way, unlike PdfClown, which can rewrite a file it has read.
            Document = new documents.Document(PdfReader.Open(stream.BaseStream, PdfDocumentOpenMode.Import), true);
        }

        public void Save(string path, SerializationModeEnum mode)
        {
            Document.PdfDocument.Save(path);
        }

        public void Save(bytes.Stream stream, SerializationModeEnum mode)
        {
            Document.PdfDocument.Save(stream.BaseStream, false);
        }

        // Pages taken from this file stay usable: only the stream it was read from is released.
        public void Dispose()
        {
            source?.Dispose();
        }
    }
}

namespace org.pdfclown.bytes
{
    public class Stream : IDisposable
    {
        internal System.IO.Stream BaseStream { get; }

        public Stream(System.IO.Stream baseStream)
        {
            BaseStream = baseStream;
        }

        public byte[] ToByteArray()
        {
            System.IO.MemoryStream copy = new System.IO.MemoryStream();
            BaseStream.Position = 0;
            BaseStream.CopyTo(copy);
            return copy.ToArray();
        }

        public void Dispose()
        {
            BaseStream.Dispose();
        }
    }
}
