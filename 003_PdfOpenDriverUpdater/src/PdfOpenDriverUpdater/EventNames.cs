/*
 * Holds one configurable string per stage of an update run: checked, found, not found, zip asked,
 * zip received, start, success and failed. It has no logic and no defaults, so every name stays
 * null until a caller assigns it.
 */
namespace AutoUpdater
{
    /// <summary>
    /// A mutable holder whose properties share their names with the EventType stages that Program
    /// reports, such as UpdateFound and UpdateFailed.
    /// </summary>
    public class EventNames
    {
        #region Variables
        /// <summary>
        /// Backing fields are plain strings with no validation, so an empty or null name is stored
        /// as given.
        /// </summary>
        private string mUpdateChecked;
        private string mUpdateFound;
        private string mUpdateNotFound;
        private string mUpdateZipAsked;
        private string mUpdateZipReceived;
        private string mUpdateStart;
        private string mUpdateSuccess;
        private string mUpdateFailed;
        #endregion

        #region Properties
        public string UpdateChecked
        {
            get { return mUpdateChecked; }
            set { mUpdateChecked = value; }
        }

        public string UpdateFound
        {
            get { return mUpdateFound; }
            set { mUpdateFound = value; }
        }

        public string UpdateNotFound
        {
            get { return mUpdateNotFound; }
            set { mUpdateNotFound = value; }
        }

        public string UpdateZipAsked
        {
            get { return mUpdateZipAsked; }
            set { mUpdateZipAsked = value; }
        }

        public string UpdateZipReceived
        {
            get { return mUpdateZipReceived; }
            set { mUpdateZipReceived = value; }
        }

        public string UpdateStart
        {
            get { return mUpdateStart; }
            set { mUpdateStart = value; }
        }

        public string UpdateSuccess
        {
            get { return mUpdateSuccess; }
            set { mUpdateSuccess = value; }
        }

        public string UpdateFailed
        {
            get { return mUpdateFailed; }
            set { mUpdateFailed = value; }
        }
        #endregion
    }
}
