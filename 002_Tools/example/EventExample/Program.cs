/*
 * Sends one InstallerSuccesfullyPassed event and prints the reply, or "no answer" when FireEvent
 * returns null. The EventManager keeps its id files in an EventExample folder under the temp path.
 * Both server URLs come from the first argument, and EventData is filled from the manager's config
 * and its system queries.
 */
using System;
using System.IO;
using Installer.Tools;

namespace EventExample
{
    /// <summary>
    /// Fires an installer event at the collector URL given on the command line: EventExample.exe &lt;url&gt;
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            string idsFolder = Path.Combine(Path.GetTempPath(), "EventExample");
            var eventManager = new EventManager("example", "1.0.0", idsFolder, "FingerPrint.txt", "InstallerId.txt");
            eventManager.Config.ServerUrl = args[0];
            eventManager.Config.ServerUrlWithResponse = args[0];

            var data = new EventData()
            {
                InstallerId = eventManager.Config.InstallerId,
                Source = eventManager.Config.Source,
                FingerPrint = eventManager.Config.FingerPrint,
                OS = eventManager.GetOS(),
                OSBits = eventManager.GetOSBits(),
                SystemLanguage = eventManager.GetSystemLanguage()
            };

            Console.WriteLine(eventManager.FireEvent(EventType.InstallerSuccesfullyPassed, data) ?? "no answer");
        }
    }
}
