using System;
using System.Security.Cryptography;
using System.Text;

namespace Installer.Tools
{
    /// <summary>
    /// Stable id of this machine, made from what the machine tells about itself
    /// </summary>
    public static class FingerPrint
    {
        public static string Value()
        {
            string machine = Environment.MachineName + "_" + Environment.OSVersion.Platform + "_" + Environment.ProcessorCount + "_" + Environment.Is64BitOperatingSystem;

            using (SHA256 sha = SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(machine))).Replace("-", "");
            }
        }
    }
}
