/*
 * Checks that the barcode scanner classes read their fields out of XML text: a device description
 * for BarcodeScanner, and a scan event for BarcodeEventArgs. It also checks how the scan event
 * parse fails when the scanner element is absent or the data type is not a number. ScanXml builds
 * the scan event, and its parameters swap in a bad data type or drop the scanner element.
 */
using System;
using CalvoMex.BarcodeInput.Scanner;
using Xunit;

namespace Tests.CalvoMex
{
    public class BarcodeTests
    {
        const string Guid = "0f3a7c61-8d1e-4b7a-9c2d-5e6f7a8b9c0d";

        /// <summary>
        /// The scan event has an outer scannerID element, a scandata block, and hex byte lists in
        /// rawdata and datalabel. Padded values such as " 2 " and " MS-4717 " let the asserts show
        /// that spaces around a value are trimmed.
        /// </summary>
        static string ScanXml(string datatype = "3", string scannerId = "<scannerID> 2 </scannerID>") =>
            "<outArgs>" + scannerId + "<arg-xml><scandata>" +
            "<modelnumber> MS-4717 </modelnumber><serialnumber> S123 </serialnumber>" +
            $"<GUID>{Guid}</GUID><datatype>{datatype}</datatype>" +
            "<rawdata>0x30 0x31 0x41</rawdata><datalabel> 0x30 0x31 </datalabel>" +
            "</scandata></arg-xml></outArgs>";

        [Fact]
        public void BarcodeScanner_ReadsDeviceXml()
        {
            // This device XML has no scannerID, PID or firmware element.
            var scanner = new BarcodeScanner("<scanner><serialnumber>S123</serialnumber><info><VID>1504</VID><DoM>01Jan25</DoM></info></scanner>");

            // With no scannerID element the id reads as "0", while an absent PID or firmware reads
            // as null.
            Assert.Equal("0", scanner.ScannerId);
            Assert.Equal("S123", scanner.SerialNumber);
            Assert.Equal("1504", scanner.Vid);
            Assert.Equal("01Jan25", scanner.ManufactureDate);
            Assert.Null(scanner.Pid);
            Assert.Null(scanner.Firmware);
            Assert.Equal("7", new BarcodeScanner("<scanner><scannerID>7</scannerID></scanner>").ScannerId);
        }

        [Fact]
        public void BarcodeEventArgs_ReadsScanEventXml()
        {
            var scan = new BarcodeEventArgs(1, ScanXml());

            // Space-separated hex tokens become bytes, so "0x30 0x31" gives 0x30 and 0x31; the
            // leading space in datalabel adds no entry.
            Assert.Equal(new byte[] { 0x30, 0x31 }, scan.DataLabel);
            Assert.Equal(new byte[] { 0x30, 0x31, 0x41 }, scan.RawData);
            Assert.Equal(3, (int)scan.DataType);
            Assert.Equal(1, (int)scan.EventType);
            Assert.Equal(new Guid(Guid), scan.Guid);
            // Unlike BarcodeScanner's text id, ScannerId here is a number parsed from " 2 ".
            Assert.Equal(2, scan.ScannerId);
            Assert.Equal("MS-4717", scan.ModelNumber);
            Assert.Equal("S123", scan.SerialNumber);
        }

        [Fact]
        public void BarcodeEventArgs_ThrowsOnMissingElementsAndBadNumbers()
        {
            // An empty scannerId argument drops the element, and the constructor then throws
            // NullReferenceException. The data type "three" gives FormatException instead.
            Assert.Throws<NullReferenceException>(() => new BarcodeEventArgs(1, ScanXml(scannerId: "")));
            Assert.Throws<FormatException>(() => new BarcodeEventArgs(1, ScanXml(datatype: "three")));
        }
    }
}
