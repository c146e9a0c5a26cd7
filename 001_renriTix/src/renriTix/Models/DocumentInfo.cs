namespace renriTix.Models
{
    /// <summary>
    /// A class that holds information about a document.
    /// </summary>
    public class DocumentInfo
    {
        /// <value>
        /// Documents file name.
        /// </value>
        private string name;

        /// <value>
        /// The documents title.
        /// </value>
        private string title;

        /// <value>
        /// The documents author.
        /// </value>
        private string author;

        /// <value>
        /// The documents subject.
        /// </value>
        private string subject;

        /// <value>
        /// The documents keywords.
        /// </value>
        private string keywords;

        /// <summary>
        /// Documents file name.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public string Name
        {
            // Plain data holder: none of these properties raise change notifications, so bound UI
            // only sees values present when the binding reads them.
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// The documents title.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public string Title
        {
            // Kept separately from Name; setting either never updates the other, so the file name
            // and title can differ.
            get { return this.title; }
            set { this.title = value; }
        }

        /// <summary>
        /// The documents author.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public string Author
        {
            get { return this.author; }
            set { this.author = value; }
        }

        /// <summary>
        /// The documents subject.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public string Subject
        {
            get { return this.subject; }
            set { this.subject = value; }
        }

        /// <summary>
        /// The documents keywords.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public string Keywords
        {
            get { return this.keywords; }
            set { this.keywords = value; }
        }
    }
}
