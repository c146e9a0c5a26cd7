/*
 * Holds what ReadJson learns from the manifest: the offered version, the zip URL and any read
 * error. ReadJson sets UpdateNeeded afterwards from the version comparison, and AutoUpdate uses
 * these fields to choose which event to report.
 */
using System;
using System.Runtime.Remoting.Contexts;

namespace AutoUpdater
{
    public class UpdateInfo
    {
        #region Variables
        private string mVersion;
        private string mZipUrl;
        private bool mUpdateNeeded;
        private string mErrorMessage;
        #endregion

        #region Properties
        public string Version
        {
            get { return mVersion; }
            set { mVersion = value; }
        }

        public string ZipUrl
        {
            get { return mZipUrl; }
            set { mZipUrl = value; }
        }

        public bool UpdateNeeded
        {
            get { return mUpdateNeeded; }
            set { mUpdateNeeded = value; }
        }

        public string ErrorMessage
        {
            get { return mErrorMessage; }
            set { mErrorMessage = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Version and ZipUrl start as empty strings rather than null. UpdateNeeded starts false
        /// and ErrorMessage starts null, so a bare instance leads to a not-found report.
        /// </summary>
        public UpdateInfo()
        {
            this.mVersion = "";
            this.mZipUrl = "";
        }
        #endregion
    }
}
