using System;
using renriTix.Tools;

namespace renriTix.Models
{
    /// <summary>
    /// A class that holds a print document page range and the appropriate name.
    /// </summary>
    public class PrintDocumentPageRangeObject
    {
        /// <value>
        /// The print document page range.
        /// </value>
        private PrintDocumentPageRange range;

        /// <value>
        /// The name of the print document page range.
        /// </value>
        private string name;

        /// <summary>
        /// The print document page range.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public PrintDocumentPageRange Range
        {
            // Defaults to the PrintDocumentPageRange member whose value is 0 until assigned.
            get { return this.range; }
            set { this.range = value; }
        }

        /// <summary>
        /// The name of the print document page range.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public string Name
        {
            // Set independently of Range; nothing here keeps the name matching the range.
            get { return this.name; }
            set { this.name = value; }
        }
    }
}
