/*
 * Carries the outcome of a download or extract step: a success flag and an error message. A new
 * Result has Ok false and ErrorMessage null.
 */
namespace AutoUpdater
{
    public class Result
    {
        #region Variables
        private bool mOk;
        private string mErrorMessage;
        #endregion

        #region Properties
        public bool Ok
        {
            get { return mOk; }
            set { mOk = value; }
        }

        public string ErrorMessage
        {
            get { return mErrorMessage; }
            set { mErrorMessage = value; }
        }
        #endregion
    }
}
