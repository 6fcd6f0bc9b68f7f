/*
 * Tests the license helpers in Util. GetSoftwareLicense turns the addresses and key data into
 * encrypted Base64 text. WriteSoftwareLicense saves a license in the license folder and returns
 * false when the file can't be written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalvoMex.DRM;
using Newtonsoft.Json;
using Xunit;

namespace Tests.CalvoMex
{
    public class LicenseTests
    {
        [Fact]
        public void GetSoftwareLicense_EncryptsTheJsonOfTheLicense()
        {
            var addresses = new List<int> { 4, 8 };
            string json = JsonConvert.SerializeObject(new SoftwareLicense { Addresses = addresses, Data = "key data" });

            string license = Util.GetSoftwareLicense(addresses, new EzKeyData("key data"));

            // Pins the JSON layout so the encrypted length below can be worked out from it.
            Assert.Equal("{\"Addresses\":[4,8],\"Data\":\"key data\"}", json);
            Assert.DoesNotContain("key data", license);
            // The IV, then the JSON padded to whole 16-byte blocks.
            Assert.Equal(16 + (json.Length / 16 + 1) * 16, Convert.FromBase64String(license).Length);
        }

        [Fact]
        public void WriteSoftwareLicense_WritesTheFileOrReportsFalse()
        {
            string path = Path.Combine(EzKey.SoftwareLicenseDirectory(), EzKey.SoftwareLicenseFilename);
            // Removes a directory that a failed earlier run may have left at the file's path, so
            // the first write can succeed.
            if (Directory.Exists(path))
                Directory.Delete(path);

            Assert.True(Util.WriteSoftwareLicense(new SoftwareLicense { Addresses = new List<int> { 1 }, Data = "key data" }));
            Assert.DoesNotContain("key data", File.ReadAllText(path));

            File.Delete(path);
            // A directory with the license file's name makes the write fail, which
            // WriteSoftwareLicense reports as false rather than by throwing.
            Directory.CreateDirectory(path);
            try
            {
                Assert.False(Util.WriteSoftwareLicense("text"));
            }
            finally
            {
                Directory.Delete(path);
            }
        }
    }
}
