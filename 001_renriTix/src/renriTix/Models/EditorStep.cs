using System;
using System.Collections.ObjectModel;
using renriTix.Tools;

namespace renriTix.Models
{
    /// <summary>
    /// A class that represents an editor step.
    /// </summary>
    public class EditorStep
    {
        /// <value>
        /// Type of editor step.
        /// </value>
        private EditorStepType stepType;

        /// <value>
        /// Image pages that have been affected.
        /// </value>
        private ObservableCollection<ImagePage> affectedImagePages;

        /// <value>
        /// Old position of page.
        /// </value>
        private int oldPosition;

        /// <value>
        /// New position of page.
        /// </value>
        private int newPosition;

        /// <summary>
        /// The type of editor step.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public EditorStepType StepType
        {
            get { return this.stepType; }
            set { this.stepType = value; }
        }

        /// <summary>
        /// Image pages that have been affected.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public ObservableCollection<ImagePage> AffectedImagePages
        {
            get { return this.affectedImagePages; }
            // This class raises no change notifications, so replacing the collection is not seen
            // by existing bindings.
            set { this.affectedImagePages = value; }
        }

        /// <summary>
        /// Old position of page.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public int OldPosition
        {
            // Both positions default to 0, so a step that never sets them cannot be told apart
            // from one recorded at position 0.
            get { return this.oldPosition; }
            set { this.oldPosition = value; }
        }

        /// <summary>
        /// New position of page.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public int NewPosition
        {
            get { return this.newPosition; }
            set { this.newPosition = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public EditorStep()
        {
            // Created here so callers can add affected pages without a null check; the setter can
            // still replace it, including with null.
            this.affectedImagePages = new ObservableCollection<ImagePage>();
        }
    }
}
