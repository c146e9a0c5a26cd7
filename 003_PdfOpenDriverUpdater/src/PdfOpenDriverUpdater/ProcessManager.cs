using System;
using System.Diagnostics;
using System.IO;

namespace AutoUpdater
{
    public class ProcessManager
    {
        /// <summary>
        /// Starts the file only when no process with the same file name (without extension) is
        /// already running. A running instance also counts as success. Returns false only when the
        /// lookup or the start throws.
        /// </summary>
        public static bool StartProcess(string filePath)
        {
            try
            {
                // The process is not running
                if (Process.GetProcessesByName(Path.GetFileNameWithoutExtension(filePath)).Length == 0)
                {
                    // Create a new process
                    var newProcess = new Process
                    {
                        StartInfo =
                        {
                            // Hide the console window
                            CreateNoWindow = true,
                            // Provide the executable path
                            FileName = filePath,
                        },
                    };
                    // Start the process
                    newProcess.Start();
                }

                return true;
            }
            catch (Exception ex)
            {
                // Failure
                return false;
            }
        }

        /// <summary>
        /// fileName must be given without extension. Kills every matching process and waits up to
        /// 10000 ms (10 s) for each, without checking that it exited in time. The first exception
        /// ends the loop and returns false, so later matches keep running.
        /// </summary>
        public static bool StopRunningProcesses(string fileName)
        {
            try
            {
                // Finds processes with the same file name as our file
                Process[] procsByName = Process.GetProcessesByName(fileName);

                // There are running processes
                if (procsByName.Length != 0)
                {
                    // For each running process
                    for (int i = 0; i < procsByName.Length; i++)
                    {
                        var proc = procsByName[i];
                        // Kill the process
                        proc.Kill();
                        // Wait for the process to terminate
                        proc.WaitForExit(10000);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }
}
