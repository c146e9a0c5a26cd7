/*
 * Static helpers for the file steps of an update: reading an executable's file version, comparing
 * version strings, downloading, unzipping, moving and deleting. Most of them report failure
 * through the return value instead of throwing, giving either false or a Result with Ok false and
 * the exception's message. DeleteFolder differs because it has no try block, so errors from
 * Directory.Delete reach the caller. No state is shared, so the calls do not depend on one
 * another's order.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Diagnostics;

namespace AutoUpdater
{
    public class FileManager
    {
#pragma warning disable 1591

        /// <summary>
        /// Returns null for a blank path or a missing file, and otherwise the version string read
        /// from the file's version resource.
        /// </summary>
        public static String GetFileVersion(String filePath)
        {
            if (!string.IsNullOrWhiteSpace(filePath) && File.Exists(filePath))
            {
                return FileVersionInfo.GetVersionInfo(filePath).FileVersion;
            }
            return null;
        }


        /// <summary>
        /// True only when the first version is strictly lower: "1.2.0" against "1.10.0" compares 2
        /// with 10 part by part and gives true, where a string comparison would not. Equal versions
        /// give false. Null gives false, and so does unparsable text such as "1.2a", because
        /// Version throws and the catch returns false.
        /// </summary>
        public static Boolean IsSecondVersionHigher(String fileVersion, String updateVersion)
        {
            try
            {
                return fileVersion != null && updateVersion != null && new Version(fileVersion).CompareTo(new Version(updateVersion)) < 0;
            } catch
            {
                return false;
            }


        }


        /// <summary>
        /// Any download error is returned as its message rather than thrown.
        /// </summary>
        public static Result DownloadFile(string url, string localPath)
        {
            try
            {
                using (WebClient webClient = new WebClient())
                {
                    webClient.DownloadFile(url, localPath);
                }
                return new Result { Ok = true };
            } catch(Exception ex)
            {
                return new Result { Ok = false, ErrorMessage = ex.Message};
            }
        }


        /// <summary>
        /// ExtractToDirectory throws if a file it would write already exists in extractPath, and
        /// that message ends up in ErrorMessage.
        /// </summary>
        public static Result ExtractFilesInZip(string zipPath, string extractPath)
        {
            try
            {
                if (File.Exists(zipPath))
                {
                    ZipFile.ExtractToDirectory(zipPath, extractPath);
                    return new Result { Ok = true };
                }
                else
                {
                    return new Result { Ok = false, ErrorMessage = "Não encontrado o ficheiro Zip!" };
                }
            }
            catch (Exception ex)
            {
                return new Result { Ok = false, ErrorMessage = ex.Message };
            }
        }


        /// <summary>
        /// The destination folder must already exist, and File.Move throws when the destination
        /// file exists, which comes back as false.
        /// </summary>
        public static Boolean MoveFile(String originFilePath, String destinationFilePath)
        {
            try
            {
                if (File.Exists(originFilePath) && Directory.Exists(Path.GetDirectoryName(destinationFilePath)))
                {
                    File.Move(originFilePath, destinationFilePath);
                    return true;
                }
                return false;
            } catch
            {
                return false;
            }
        }


        public static Boolean DeleteFile(String filePath) 
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(filePath) && File.Exists(filePath))
                {
                    File.Delete(filePath);
                    return true;
                }
                return false;
            } catch
            {
                return false;
            }
        }


        /// <summary>
        /// Deletes the folder recursively with all its contents.
        /// </summary>
        public static Boolean DeleteFolder(String folderPath)
        {
            if (!string.IsNullOrWhiteSpace(folderPath) && Directory.Exists(folderPath))
            {
                Directory.Delete(folderPath, true);
                return true;
            }
            return false;
        }

#pragma warning restore 1591
    }
}
