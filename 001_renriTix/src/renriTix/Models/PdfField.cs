using System.ComponentModel;
using PdfSharp.Pdf;
using PdfSharp.Pdf.AcroForms;
using PdfSharp.Pdf.Annotations;
using PdfSharp.Pdf.IO;

namespace renriTix.Models
{
    /// <summary>
    /// A class that represents a PDF field.
    /// </summary>
    public class PdfField : INotifyPropertyChanged
    {
        /// <value>
        /// The PdfAcroField that represents the PDF field.
        /// </value>
        private PdfSharp.Pdf.AcroForms.PdfAcroField field;

        /// <value>
        /// The type of the field.
        /// </value>
        private PdfFieldType fieldType;

        /// <value>
        /// The rectangle of the field.
        /// </value>
        private PdfRectangle fieldRectangle;

        /// <value>
        /// Indicates whether the value of the field has been changed.
        /// </value>
        private bool fieldValueChanged;

        /// <value>
        /// The value of the field if the field is of type Text.
        /// </value>
        private string valueText;

        /// <value>
        /// The value of the field if the field is of type Checkbox.
        /// </value>
        private bool valueBool;

        /// <summary>
        /// The PdfAcroField that represents the PDF field.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public PdfAcroField Field
        {
            get { return this.field; }
            set
            {
                // Replacing the field does not refresh valueText, valueBool or FieldValueChanged;
                // they keep their previous values.
                this.field = value;
                OnPropertyChanged("Field");
            }
        }

        /// <summary>
        /// The type of the field.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public PdfFieldType FieldType
        {
            get { return this.fieldType; }
            set
            {
                this.fieldType = value;
                OnPropertyChanged("FieldType");
            }
        }

        /// <summary>
        /// The rectangle of the field.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public PdfRectangle FieldRectangle
        {
            get { return this.fieldRectangle; }
            set
            {
                this.fieldRectangle = value;
                // Only "FieldRectangle" is raised; X1, X2, Y1, Y2, Width and Height get no
                // notification of their own, so bindings on them do not refresh.
                OnPropertyChanged("FieldRectangle");
            }
        }

        /// <summary>
        /// Indicates whether the value of the field has been changed.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public bool FieldValueChanged
        {
            get { return this.fieldValueChanged; }
            set
            {
                this.fieldValueChanged = value;
                OnPropertyChanged("FieldValueChanged");
            }
        }

        /// <summary>
        /// The value of the field if the field is of type Text.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public string ValueText
        {
            get { return this.valueText; }
            set
            {
                this.valueText = value;
                // Any assignment marks the field as changed, even with an equal value, so code
                // that fills in an initial value through this property must reset
                // FieldValueChanged afterwards or the field counts as edited. FieldValueChanged is
                // raised before ValueText, with valueText already stored.
                this.FieldValueChanged = true;
                OnPropertyChanged("ValueText");
            }
        }

        /// <summary>
        /// The value of the field if the field is of type Checkbox.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public bool ValueBool
        {
            get { return this.valueBool; }
            set
            {
                this.valueBool = value;
                // Same rule as ValueText: any assignment, including an equal value, marks the
                // field as changed.
                this.FieldValueChanged = true;
                OnPropertyChanged("ValueBool");
            }
        }

        /// <summary>
        /// The y1-point of the fields rectangle.
        /// </summary>
        public double Y1
        {
            // Reads through fieldRectangle, so this and the other edge and size properties throw
            // until FieldRectangle is set.
            get { return this.fieldRectangle.Y1; }
        }

        /// <summary>
        /// The y2-point of the fields rectangle.
        /// </summary>
        public double Y2
        {
            get { return this.fieldRectangle.Y2; }
        }

        /// <summary>
        /// The x1-point of the fields rectangle.
        /// </summary>
        public double X1
        {
            get { return this.fieldRectangle.X1; }
        }

        /// <summary>
        /// The x2-point of the fields rectangle
        /// </summary>
        public double X2
        {
            get { return this.fieldRectangle.X2; }
        }

        /// <summary>
        /// The width of the fields rectangle
        /// </summary>
        public double Width
        {
            // Computed as X2 minus X1 in PDF units, e.g. X1 100 and X2 250 give 150.
            get { return this.fieldRectangle.X2 - this.fieldRectangle.X1; }
        }

        /// <summary>
        /// The height of the fields rectangle
        /// </summary>
        public double Height
        {
            // Computed as Y2 minus Y1, e.g. Y1 700 and Y2 720 give 20.
            get { return this.fieldRectangle.Y2 - this.fieldRectangle.Y1; }
        }

        /// <summary>
        /// An event that is raised when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This method raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of property that changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
