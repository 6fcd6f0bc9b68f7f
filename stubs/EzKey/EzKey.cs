// Stand-in for the hardware licence key (EzKey) and its vendor library, a device that can't be had.
// It holds no vendor code of any real key and makes no licence that any check would accept:
// Encrypt only keeps the licence file from being plain text, with a key derived from the code it
// is given.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using CalvoMex.Data;

namespace CalvoMex.DRM
{
    /// <summary>The data read from a licence key.</summary>
    public class EzKeyData
    {
        private readonly string _data;

        public EzKeyData(string data)
        {
            _data = data;
        }

        public override string ToString() => _data;
    }

    public static class EzKey
    {
        /// <summary>This stand-in's own code, not a vendor's.</summary>
        public const string EzVendorcode = "EzKey stand-in";

        public const string SoftwareLicenseFilename = "SoftwareLicense.lic";

        public static string SoftwareLicenseDirectory() => Settings.CalvoMexBaseFilePath;

        /// <summary>AES with a key derived from vendorCode; the result is the IV and cipher text in Base64.</summary>
        public static string Encrypt(string text, string vendorCode)
        {
            using (var derive = new Rfc2898DeriveBytes(vendorCode, Encoding.UTF8.GetBytes(SoftwareLicenseFilename), 10000))
            using (Aes aes = Aes.Create())
            {
                aes.Key = derive.GetBytes(32);
                using (var output = new MemoryStream())
                {
                    output.Write(aes.IV, 0, aes.IV.Length);
                    using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] plain = Encoding.UTF8.GetBytes(text);
                        crypto.Write(plain, 0, plain.Length);
                    }
                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }
    }
}
