/*
 * Builds an encrypted software license and saves it to disk. Addresses and key data are wrapped in
 * a SoftwareLicense, serialized to JSON, then encrypted by EzKey with the vendor code. The
 * overloads form a chain in which each converts its input and calls the next, so every path ends
 * in one encryption and, for the Write methods, one file write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;

namespace CalvoMex.DRM
{
    /// <summary>
    /// The lists are stored by reference as passed, not copied.
    /// </summary>
    public class LicenseChangedEventArgs : EventArgs
    {
        public List<int> OldLicenseId;
        public List<int> NewLicenseId;

        public LicenseChangedEventArgs(List<int> oldFeatures, List<int> newFeatures)
        {
            OldLicenseId = oldFeatures;
            NewLicenseId = newFeatures;
        } 
    }

    public class SoftwareLicense
    {
        public List<int> Addresses;
        public string Data;
    }

    public class Util
    {
        public static string GetSoftwareLicense(List<int> addresses, EzKeyData data)
        {
            // Data holds the ToString() text of the key data, so that text is what gets
            // serialized.
            var SWlicense = new SoftwareLicense {Addresses = addresses, Data = data.ToString()};
            return GetSoftwareLicense(SWlicense);
        }

        public static string GetSoftwareLicense(SoftwareLicense license)
        {
            string jason = JsonConvert.SerializeObject(license);
            return GetSoftwareLicense(jason);
        }

        public static string GetSoftwareLicense(string license)
        {
            return EzKey.Encrypt(license, EzKey.EzVendorcode);
        }

        public static bool WriteSoftwareLicense(List<int> addresses, EzKeyData data)
        {
            string license = GetSoftwareLicense(addresses, data);
            return WriteSoftwareLicense(license);
        }

        public static bool WriteSoftwareLicense(SoftwareLicense license)
        {
            string scambledSoftwareLicense = GetSoftwareLicense(license);
            return WriteSoftwareLicense(scambledSoftwareLicense);
        }

        /// <summary>
        /// Replaces any existing file content; any exception is logged to debug output and reported
        /// as false instead of thrown.
        /// </summary>
        public static bool WriteSoftwareLicense(string encrypedLicense)
        {
            string FilePath = Path.Combine(EzKey.SoftwareLicenseDirectory(), EzKey.SoftwareLicenseFilename);
            try
            {
                File.WriteAllText(FilePath, encrypedLicense);
                return true;
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("Unable to save software encrypedLicense");
            }
            return false;
        }
    }
}
