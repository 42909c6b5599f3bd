/*
 * Checks license files for a product. It reads a gzip-compressed XML file named after the product
 * ID and verifies a DSA signature with an embedded public key. The signature sits in the Hash
 * element and covers the document with that element emptied. GetLicenseInfo loads the signed
 * fields into a LicenseInfo. The full CheckLicense overload then checks product ID, SLC, custom
 * key, expiration date and the machine's MAC addresses in that order, stopping at the first
 * failure. The shorter CheckLicense overloads and GetLicensee pass null for SLC and custom key and
 * discard the outputs they do not need.
 */
using System;
using System.Net.NetworkInformation;
using System.IO.Compression;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Text;

namespace ConsultancyLicensing
{
    /// <summary>
    /// Static helpers only. Every result comes back through return values and out parameters, and
    /// no state is kept between calls.
    /// </summary>
    class ConsultancyLicensing
    {
        /// <summary>
        /// The DSA public key in XML form that DSACryptoServiceProvider.FromXmlString accepts. With
        /// only this key, signatures can be verified but not created.
        /// </summary>
        const string _publicDSAkey = "<DSAKeyValue><P>jIGigF0uWJ2R51B/Jg29x0WPmEmEfe+dVeFSHo43fEjtyiSb1pDVTOmumUZuUZz23ouuINnVvZlMwN2JaEvcUwAE1TcfwSRiYYeAIGf97vYgz+10kWRfvyvsgN1x6Qgjosc3kwSQHWRstZMlrBYSgxocsxoARuBp5Nv+9Yc8DSM=</P><Q>19c+2Cb2/pQdhrppv3eJ0ryXCZE=</Q><G>M5rCdqkx+peRIBzVs5QUCaV7PNLGkSua+RH8+jgn2RxWkKWRmIcyck8zx9zBerlvETWD1pnqgxwEvWJGstk4n413xJbSt867/l84ZCL8h4h5OeungVa2DIv4qQzuwEF/EtAYwlZqSWJedNglJEwEEEmeHxjf0BCT9KiiOcHpxPM=</G><Y>QN6Bh5usH2rzh5v/IR2jeXCcoKDVaAL+Rivnz/9qldrNwXz38glgxSVaZXC5K24YVPB8mTvwpBZ01+C2uPnzMcqyE39AH8H1x+spbBaN32+EajabtdGO3/sZgW+D9GPssqsj+YqXfpwqsm0qFx2C0RC08cHhr46P4HLiQwsN7No=</Y><J>pqYfDFHm6yUWg2NNLwCFOSGedxGqXNcHH3NtA4TXwuE60NvGhsw/mYhmRpfl/PGzyyYJp5h0OuTMzeQJGo/QwmIo5ANw+q+cDe4bJAr6XKPs4Nn+7mVkHgQOil7IF+tSRXheGrnin5qpIVoC</J><Seed>5Pn6bwiHSQJ909gb8m0sUdPYims=</Seed><PgenCounter>AYs=</PgenCounter></DSAKeyValue>";

        /// <summary>
        /// Returns the full path of the directory which contains the current executing assembly.
        /// </summary>
        public static string GetCurrentAssemblyDirectory()
        {
            // CodeBase is a URI string, not a plain file path, so GetRealDirectory has to strip
            // the scheme and convert the slashes.
            string codeBase = System.Reflection.Assembly.GetCallingAssembly().CodeBase;

            return GetRealDirectory(codeBase);

        }

        /// <summary>
        /// Returns the real directory of the path. (If the path is already a directory, then the path is returned.)
        /// </summary>
        private static string GetRealDirectory(string path)
        {
            // File.GetAttributes usually throws on a URI such as a CodeBase value. In that case
            // the catch falls back to taking the parent directory of the string.
            string realPath = "";
            try
            {
                FileAttributes attr = File.GetAttributes(path);
                if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    realPath = path;
                }
                else
                {
                    realPath = Path.GetDirectoryName(path);
                }
            }
            catch (Exception)
            {
                realPath = Path.GetDirectoryName(path);
            }

            // Remove "file:/" from the beginning of the path
            int index = 0;
            if (realPath.Substring(0, 5) == "file:")
            {
                index = realPath.IndexOf(':', 5) - 1;

            }

            // Return the path where / are replace with \
            return realPath.Substring(index).Replace('/', '\\');
        }




        /// <summary>
        /// Any exception ends up here and reports "Failed to load license key file." That includes
        /// a missing file and errors the stream overload does not catch itself, such as bad Base64,
        /// an unparsable number or an invalid date.
        /// </summary>
        public static bool GetLicenseInfo(string licenseFilePath, LicenseInfo licInfo, out string errorDescription)
        {
            bool res = false;
            errorDescription = "";            
            

            try
            {
                // The stream is closed only when the inner call returns normally. If an exception
                // is thrown, the catch returns without closing it.
                FileStream fs = File.OpenRead(licenseFilePath);
                res = GetLicenseInfo(fs, licInfo, out errorDescription);
                fs.Close();
            }
            catch (Exception)
            {
                errorDescription = "Failed to load license key file.";
                return false; 

            }
            
            return res;

        }

        /// <summary>
        /// Returns false with a message for an unreadable archive, a missing Hash, a bad signature
        /// or a missing product ID. Otherwise it clears licInfo and fills it from the document.
        /// </summary>
        public static bool GetLicenseInfo(Stream licenseFileStream, LicenseInfo licInfo, out string errorDescription)
        {
            XmlDocument doc = new XmlDocument();

            // Read file and decompress with GZip
            GZipStream gz;
            XmlTextReader reader; 
            try
            {
                gz = new GZipStream(licenseFileStream, CompressionMode.Decompress);
                reader = new XmlTextReader(gz);
                // DTDs are rejected and no resolver is set, so the parser does not fetch external
                // entities or DTDs while loading.
                reader.DtdProcessing = DtdProcessing.Prohibit;
                reader.XmlResolver = null;

                // Load XML without hash
                doc.Load(reader);
                reader.Close();
                gz.Close();
            }
            catch (Exception)
            {
                errorDescription = "Failed to load file.";
                return false;
            }

            // Get SHA-1 hash
            XmlNode node = doc.SelectSingleNode("/CalbeviaConsultancyLicense/Hash");
            // A file with no Hash element is rejected, since there is nothing to verify against.
            if (node == null)
            {
                errorDescription = "Failed to validate license key file.";
                return false;
            }

            // Remove SHA-1 hash
            byte[] hash = Convert.FromBase64String(node.InnerText);
            // The bytes signed are the serialized document with an empty Hash element. A signed
            // file must be produced the same way or verification fails.
            node.InnerText = "";


            // Verify
            DSACryptoServiceProvider dsa = new DSACryptoServiceProvider();
            // DSACryptoServiceProvider.VerifyData hashes the data with SHA-1 and checks that hash
            // against the DSA signature in Hash.
            dsa.FromXmlString(_publicDSAkey);

            // Convert to byte array
            byte[] doc_bytes = Encoding.UTF8.GetBytes(doc.OuterXml);

            // Any change to the XML after signing makes this fail, because the check runs over the
            // UTF-8 bytes of doc.OuterXml.
            if (!dsa.VerifyData(doc_bytes, hash))
            {
                // Verification failed
                errorDescription = "Failed to validate license key file.";
                return false;
            }


            // Get Product ID
            XmlNode pid_node = doc.SelectSingleNode("/CalbeviaConsultancyLicense");
            // The product ID comes from the productID attribute on the root element. The caller
            // compares it with the requested product.
            if( pid_node == null || pid_node.Attributes["productID"] == null)
            {
                errorDescription = "Failed to find product ID in file.";
                return false;
            }

            // Clear the license info
            licInfo.Clear();

            // Clear has just set slc to "" and expirationDate to DateTime.MaxValue. Optional
            // elements that are absent keep these defaults, which CheckLicense reads as no
            // requirement.
            licInfo.productID = pid_node.Attributes["productID"].InnerText;

            // Get expiration date
            XmlNode exp_date = doc.SelectSingleNode("/CalbeviaConsultancyLicense/ExpirationDate");

            if (exp_date != null)
            {
                // Extract date
                Match match = Regex.Match(exp_date.InnerText, @"([0-9]{4})-([0-9]{2})-([0-9]{2})");  // 2009-01-01

                // Only the first yyyy-mm-dd match in the text is used. If it does not match, there
                // is no expiry. Matching digits that form no real date, such as month 13, make the
                // DateTime constructor throw.
                if (match.Success)
                {
                    int year = int.Parse(match.Groups[1].Value);
                    int month = int.Parse(match.Groups[2].Value);
                    int day = int.Parse(match.Groups[3].Value);

                    // Create DateTime object
                    licInfo.expirationDate = new DateTime(year, month, day);
                }
            }

            // MAC entries are stored as written. CheckLicense compares them exactly with
            // hyphenated uppercase addresses, so entries must use that form to match.
            XmlNodeList valid_macs = doc.SelectNodes("/CalbeviaConsultancyLicense/ValidMACs/MAC");
            foreach (XmlNode mac in valid_macs)
            {
                licInfo.macAddresses.Add(mac.InnerText);
            }

            // Read out SLC
            XmlNode slc_node = doc.SelectSingleNode("/CalbeviaConsultancyLicense/SLC");
            if (slc_node != null)
            {
                licInfo.slc = slc_node.InnerText;
            }

            XmlNodeList custom_keys = doc.SelectNodes("/CalbeviaConsultancyLicense/CustomKeys/CustomKey");
            foreach (XmlNode custom_key in custom_keys)
            {
                licInfo.customKeys.Add(custom_key.InnerText);
            }

            // Read out number of licenses
            XmlNode num_licenses_node = doc.SelectSingleNode("/CalbeviaConsultancyLicense/Licenses");
            if (num_licenses_node != null)
            {
                // int.Parse throws on non-numeric text. The exception reaches the path overload's
                // catch.
                licInfo.noOfLicenses = int.Parse(num_licenses_node.InnerText);
            }

            // Read out licensee
            XmlNode licensee = doc.SelectSingleNode("/CalbeviaConsultancyLicense/Licensee");
            if (licensee != null)
            {
                licInfo.licensee = licensee.InnerText;
            }

            errorDescription = "";
            return true;
        }

       public static bool CheckLicense
            (
            string productID,
            string slc,
            string customKey,
            out int licenses,
            out string licensee,
            out DateTime expirationDate,
            out string errorDescription
            )
       {
            // Uses the directory of the calling assembly as the license folder.
            string path = GetCurrentAssemblyDirectory();
            return CheckLicense(path, productID, slc, customKey, out licenses, out licensee, out expirationDate, out errorDescription); 
       } 


        public static bool CheckLicense
        (
            string path,  // Where the license files is located
            string productID,
            string slc,
            string customKey,
            out int licenses,
            out string licensee,
            out DateTime expirationDate,
            out string errorDescription
        )
        {
            errorDescription = "";
            licenses = 1;
            licensee = "";   
            expirationDate = DateTime.MaxValue;

            try
            {
                // An empty or null path falls back to the assembly directory. A path that points
                // at a file resolves to that file's directory.
                string p = string.IsNullOrEmpty(path) ? GetCurrentAssemblyDirectory() : GetRealDirectory(path);

                // The license file must be named "<productID>.lic" in that folder.
                string licenseFilePath = p + "\\" + productID + ".lic";

                LicenseInfo licInfo = new LicenseInfo();

                // Read license file
                if (!GetLicenseInfo(licenseFilePath, licInfo, out errorDescription))
                {
                    // See errorDescription
                    return false;
                }


                // Validate
                if (licInfo.productID != productID)
                {
                    errorDescription = "Incorrect product ID.";
                    return false;
                }

                // Rejects a license with no expiry, no MACs and no SLC. The last test uses the
                // caller's customKey argument, not the license's custom keys.
                if (licInfo.expirationDate == DateTime.MaxValue && licInfo.macAddresses.Count == 0 && licInfo.slc == "" && customKey == null)
                {
                    errorDescription = "License file (" + licenseFilePath + ") contains neither expiry date nor MAC addresses.";
                    return false;
                }

                // Export Licensed machines
                licenses = licInfo.noOfLicenses;

                // Licensee name
                licensee = licInfo.licensee;

                // An empty SLC in the license means no SLC check. Otherwise the caller must supply
                // exactly the same SLC.
                if (licInfo.slc != "")
                {

                    // SLC validation
                    if (slc == null || licInfo.slc != slc)
                    {
                        if (slc != null)
                        {
                            errorDescription = "Invalid SLC. System SLC: " + slc + ", Licensed SLC: " + licInfo.slc + ".";
                        }
                        else
                        {
                            errorDescription = "Invalid SLC. No system SLC available.";
                        }
                        return false;
                    }
                }

                // Custom key validation
                if (licInfo.customKeys.Count != 0)
                {
                    // If the license lists custom keys, the caller's key must equal one of them
                    // exactly.
                    if (customKey == null)
                    {
                        errorDescription = "Invalid custom key.";
                        return false;
                    }

                    bool found = false;
                    foreach (string key in licInfo.customKeys)
                    {
                        if (key == customKey)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        errorDescription = "Invalid custom key.";
                        return false;
                    }
                }


                // Validate- Check date
                if (licInfo.expirationDate != DateTime.MaxValue)
                {
                    // Only year, month and day are compared, and the time of day is ignored. A
                    // license expiring on day D still passes on D and fails from D+1 onward, by
                    // local time.
                    DateTime now = DateTime.Now;
                    expirationDate = licInfo.expirationDate;

                    if (now.Year > expirationDate.Year ||
                        (now.Year == expirationDate.Year && now.Month > expirationDate.Month) ||
                        (now.Year == expirationDate.Year && now.Month == expirationDate.Month && now.Day > expirationDate.Day))
                    {
                        errorDescription = "The license has expired.";
                        return false;
                    }

                }


                // Validate- Check MAC address
                if (licInfo.macAddresses.Count != 0)
                {

                    // Only care about physical devices

                    // Get all MAC addresses
                    NetworkInterface[] nic = NetworkInterface.GetAllNetworkInterfaces();

                    string foundMACs = "";
                    bool foundMAC = false;
                    foreach (NetworkInterface n in nic)
                    {
                        PhysicalAddress addr = n.GetPhysicalAddress();
                        string mac = addr.ToString();
                        // Only 12-character addresses, meaning 48-bit MACs, are checked.
                        // Interfaces with empty or longer addresses are skipped.
                        if (mac.Length == 12)
                        {
                            // Inserts hyphens at positions 2, 5, 8, 11 and 14. For example,
                            // "001A2B3C4D5E" becomes "00-1A-2B-3C-4D-5E".
                            for (int i = 0; i < 5; i++)
                                mac = mac.Insert(i * 3 + 2, "-");

                            foreach (string validMac in licInfo.macAddresses)
                            {
                                if (validMac == mac)
                                {
                                    foundMAC = true;
                                    break;
                                }
                            }

                            if (foundMAC)
                                break;

                            // Collects the addresses that did not match, for the error message.
                            // The matching address breaks out of the loop before it is added.
                            foundMACs += mac + ", ";
                        }
                    }

                    if (!foundMAC)
                    {
                        errorDescription = "Failed to find licensed MAC address. Addresses found: " + foundMACs;
                        return false;
                    }
                }


                // Validation ok
            }
            catch (Exception e)
            {
                // Exceptions from the steps above, such as directory resolution, network interface
                // queries or date and number parsing, become a false result with the exception
                // message.
                errorDescription = "General error occured. Exception message: " + e.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Check license. If license is not valid false is returned
        /// </summary>
        public static bool CheckLicense(string productID, out int licenses, out string errorDescription)
        {
            DateTime expirationDate;
            string licensee = "";
            // Passes null for SLC and custom key, so any license that requires an SLC or lists
            // custom keys fails through this overload.
            return CheckLicense(productID, null, null, out licenses, out licensee, out expirationDate, out errorDescription);
        }

        /// <summary>
        /// Check license. If license is not valid false is returned
        /// </summary>
        public static bool CheckLicense(string productID, string slc, out string errorDescription)
        {
            int licensees;
            DateTime expirationDate;
            string licensee = "";
            return CheckLicense(productID, slc, null, out licensees, out licensee, out expirationDate, out errorDescription);
        }

        /// <summary>
        /// Check license. If license is not valid false is returned
        /// </summary>
        public static bool CheckLicense(string productID, out string errorDescription)
        {
            int licenses;
            DateTime expirationDate;
            string licensee = "";
            return CheckLicense(productID, null, null, out licenses, out licensee, out expirationDate, out errorDescription);
        }

        /// <summary>
        /// expirationDate is DateTime.MaxValue when the license has no expiry or the check fails
        /// before the date step.
        /// </summary>
        public static bool CheckLicense(string productID, out DateTime expirationDate)
        {
            string errorDescription;
            int licenses;
            string licensee = "";
            return CheckLicense(productID, null, null, out licenses, out licensee, out expirationDate, out errorDescription);
        }

        public static bool CheckLicense(string productID)
        {
            string errorDescription;
            int licenses;
            DateTime expirationDate;
            string licensee = "";
            return CheckLicense(productID, null, null, out licenses, out licensee, out expirationDate, out errorDescription);
        }



        /// <summary>
        /// Returns the Licensee
        /// </summary>
        /// <param name="productID"></param>
        /// <returns></returns>
        public static string GetLicensee(string productID)
        {
            string errorDescription;
            int licenses;
            DateTime expirationDate;
            string licensee="";
            // A failed check of any kind returns "", which is the same result as a valid license
            // with an empty licensee.
            if (CheckLicense(productID, null, null, out licenses, out licensee, out expirationDate, out errorDescription))
            {
                return licensee;
            }

            return "";
        }


        /// <summary>
        /// Get MAC addresses of the computer
        /// </summary>
        public static List<string> GetSystemMACAddresses()
        {
            // Uses the same filtering and hyphenated format as the MAC check in CheckLicense.
            // Values listed here match license entries exactly.
            List<string> macs = new List<string>();

            NetworkInterface[] nic = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface n in nic)
            {
                PhysicalAddress addr = n.GetPhysicalAddress();
                string mac = addr.ToString();
                if (mac.Length == 12)
                {
                    for (int i = 0; i < 5; i++)
                        mac = mac.Insert(i * 3 + 2, "-");

                    macs.Add(mac);
                }
            }

            return macs;
        }


        /// <summary>
        /// Holds the fields parsed from one license file. The defaults mean one license, no expiry
        /// and no SLC, MAC or custom key requirement.
        /// </summary>
        public class LicenseInfo
        {
            /// <summary>
            /// Compared with the requested product ID in CheckLicense.
            /// </summary>
            public string productID; // Check if license is for this product

            // System License Code. If this is given in the license file, then for the license to be valid
            // the system SLC must match this variable
            public string slc;

            // List of "MAC Address:s"
            public List<string> macAddresses = new List<string>();

            // List of "Custom key:s"
            public List<string> customKeys = new List<string>();

            // Number of licenses
            public int noOfLicenses = 1;

            // Licensee name
            public string licensee; // Name to check

            // Expiration date
            public DateTime expirationDate = DateTime.MaxValue;


            /// <summary>
            /// Restores the same defaults the field initializers give, so a reused instance carries
            /// nothing over from an earlier file.
            /// </summary>
            public void Clear()
            {
                productID = "";
                slc = "";
                macAddresses.Clear();
                customKeys.Clear();
                noOfLicenses = 1;
                licensee = "";               
                expirationDate = DateTime.MaxValue;
            }
        }
    }
}
