/*
 * Holds one page for the editor: its PDFsharp page, a PDF Clown page, a rendered BitmapImage, two
 * indices, a rotation angle, a removal flag and the page's fields. Each setter raises
 * PropertyChanged with its own name. Fields registered through AddField are watched, so a
 * FieldValueChanged notification from any of them sets AnyFieldValueChanged to true. rotateLeft
 * and rotateRight change the angle in 90-degree steps.
 */
using PdfSharp.Pdf;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace renriTix.Models
{
    public class ImagePage: INotifyPropertyChanged
    {
        private PdfPage pdfPage;

        public PdfPage PdfPage
        {
            get { return pdfPage; }
            set
            {
                pdfPage = value;
                OnPropertyChanged("PdfPage");
            }
        }
        private BitmapImage image;

        public BitmapImage Image
        {
            get { return image; }
            set
            {
                image = value;
                OnPropertyChanged("Image");
            }
        }
        private int index;

        public int Index
        {
            get { return index; }
            set {
                index = value;
                OnPropertyChanged("Index");
                    }
        }
        private int editorIndex;

        public int EditorIndex
        {
            get { return editorIndex; }
            set {
                editorIndex = value;
                OnPropertyChanged("EditorIndex");
            }
        }
        private int rotationAngle;

        public int RotationAngle
        {
            get { return rotationAngle; }
            set {
                rotationAngle = value;
                OnPropertyChanged("RotationAngle");
            }
        }
        private bool toBeRemoved;

        public bool ToBeRemoved
        {
            get { return toBeRemoved; }
            set
            {
                toBeRemoved = value;
                OnPropertyChanged("ToBeRemoved");
            }
        }
        private bool anyFieldValueChanged;

        public bool AnyFieldValueChanged
        {
            get { return anyFieldValueChanged; }
            set {
                anyFieldValueChanged = value;
                OnPropertyChanged("AnyFieldValueChanged");
            }
        }


        private org.pdfclown.documents.Page pdfClownPage;

        public org.pdfclown.documents.Page PdfClownPage
        {
            get { return pdfClownPage; }
            set {
                pdfClownPage = value;
                OnPropertyChanged("PdfClownPage");
            }
        }

        /// <summary>
        /// Width and height are read straight from PdfPage, so PdfPage must be set first. Setting
        /// PdfPage raises no change for these two properties.
        /// </summary>
        public double PdfPageWidth { 
            get 
            { 
                return (double)PdfPage.Width; 
            } 
        }
        public double PdfPageHeight
        {
            get
            {
                return (double)PdfPage.Height;
            }
        }

        /// <summary>
        /// Fields added to this collection directly, rather than through AddField, are not watched
        /// and never set AnyFieldValueChanged.
        /// </summary>
        public ObservableCollection<PdfField> PdfFields { get;  set; }

        public ImagePage()
        {
            // The backing fields are written directly, so construction raises no PropertyChanged.
            this.rotationAngle = 0;
            this.toBeRemoved = false;
            this.anyFieldValueChanged = false;
            this.PdfFields = new ObservableCollection<PdfField>();
        }

        public void AddField(PdfField field)
        {
            // The handler is attached before the field is stored, so the page watches every field
            // that goes through here.
            field.PropertyChanged += OnFieldPropertyChanged;
            this.PdfFields.Add(field);
        }

        public void rotateLeft()
        {
            // The angle is not wrapped: four left turns from 0 give -360, and right turns from
            // there count back up.
            this.rotationAngle -= 90;
            this.OnPropertyChanged("RotationAngle");
        }
        public void rotateRight()
        {
            this.rotationAngle += 90;
            this.OnPropertyChanged("RotationAngle");
        }

        private void OnFieldPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change named FieldValueChanged counts. The flag is only set to true here and
            // stays true until something outside clears it.
            if(e.PropertyName == "FieldValueChanged")
            {
                this.AnyFieldValueChanged = true;
            }
              
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, 
                    new PropertyChangedEventArgs(propertyName));
        }
    }
}
