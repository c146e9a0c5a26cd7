using Microsoft.Win32;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace renriTix.Tools
{
    /// <summary>
    /// Stable id of this machine, hashed from what the machine tells about itself
    /// </summary>
    public static class FingerPrint
    {
        public static string Value()
        {
            string machineId = null;
            try
            {
                // Taken from the registry on Windows and from /etc/machine-id elsewhere; any
                // failure leaves it null.
                machineId = OperatingSystem.IsWindows()
                    ? Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Cryptography", "MachineGuid", null) as string
                    : File.ReadAllText("/etc/machine-id").Trim();
            }
            catch
            {
                // Machine name and processor count still tell this machine apart
            }

            // The same inputs always give the same 64-character lowercase SHA-256 hex; a renamed
            // machine or a new processor count gives a new value.
            string machineInfo = Environment.MachineName + "|" + Environment.ProcessorCount + "|" + Environment.OSVersion.Platform + "|" + machineId;
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(machineInfo))).ToLowerInvariant();
        }
    }
}
