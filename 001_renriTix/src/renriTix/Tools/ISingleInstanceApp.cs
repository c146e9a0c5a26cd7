/*
 * Declares one method that takes an external command-line argument list and returns a bool.
 */
#region Using Directives

using System.Collections.Generic;

#endregion

namespace renriTix.Tools
{
    public interface ISingleInstanceApp
    {
        #region Methods

        bool SignalExternalCommandLineArgs(IList<string> args);

        #endregion
    }
}
