/*
 * Holds the fields of one product license and derives the license file path and display texts from
 * them. Path resolution falls back to the calling assembly's directory when no folder is set. It
 * strips a file: URI prefix so the result is a plain Windows path.
 */
using System;
using System.IO;
using System.Reflection;

namespace VideoOS.Keyboards.KeyboardPluginBase
{
    public struct LicenseInformation
    {
        /// <summary>
        /// ProudctID is the name of the .lic file; e.g. "SuitePlus.lic". So ProductID = "SuitePlus".
        /// </summary>
        public string ProductID;
        public bool IsValid;
        public int LicenseNum;
        public string Licensee;
        public string SLC;
        public string LicenseFileDir;
        public DateTime ExpirationDate;
        public string ErrorDescription;

        public string LicenseFileFullPath
        {
            get
            {
                string folder = string.IsNullOrEmpty(LicenseFileDir) ? GetCurrentAssemblyDirectory() : GetRealDirectory(LicenseFileDir);
                string path = Path.Combine(folder, ProductID + ".lic");
                return path;
            }
        }

        public string DisplayLicenseType
        {
            get
            {
                string display = "Unknown";
                // A non-empty SLC wins over everything; otherwise only a valid license is
                // classified, by whether ExpirationDate is DateTime.MaxValue.
                if (!string.IsNullOrEmpty(SLC))
                    display = "SLC";
                else if (IsValid)
                {
                    display = ExpirationDate == DateTime.MaxValue ? "MAC" : "Expiry";
                }
                return display;
            }
        }

        public string DisplayExpirationDate
        {
            get
            {
                string display = string.Empty;
                // MaxValue reads as Infinite only when valid; MinValue, the default of an unset
                // field, shows nothing; any other date uses the current culture's long date form.
                if (ExpirationDate == DateTime.MaxValue)
                {
                    display = IsValid ? "Infinite" : String.Empty;
                }
                else
                {
                    display = (ExpirationDate == DateTime.MinValue ? string.Empty : ExpirationDate.ToLongDateString());
                }
                return display;
            }
        }

        //The current assembly directory.
        public static string GetCurrentAssemblyDirectory()
        {
            // CodeBase is a URI string, so GetRealDirectory has to turn it into a file path.
            string location = Assembly.GetCallingAssembly().CodeBase;
            return GetRealDirectory(location);
        }

        ///
        /// Get the real folder for a path which contains at least one file.
        /// 
        /// The PATH.
        private static string GetRealDirectory(string path)
        {
            string folder = "";
            //No exception thrown when folder and file exist.
            FileAttributes attr;
            try
            {
                // File.GetAttributes tells a folder from a file; when it throws, the parent is
                // taken with Path.GetDirectoryName instead.
                attr = File.GetAttributes(path);
                if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    folder = path;
                }
                else
                {
                    folder = Path.GetDirectoryName(path);
                }
            }
            catch (Exception)
            {
                folder = Path.GetDirectoryName(path);
            }

            //Get real directory path.
            int startIndex = 0;
            if (folder.Substring(0, 5) == "file:")
            {
                startIndex = folder.IndexOf(':', 5) - 1;
            }
            return folder.Substring(startIndex).Replace('/', '\\');
        }
    }

    internal enum LicenseType
    {
        /// <summary>
        /// Explicit values keep each member's integer fixed when cast to or from int.
        /// </summary>
        Unknown = 0,
        MAC = 1,
        SLC = 2,
        CustomKeys = 3,
        Expiry = 4
    }
}
