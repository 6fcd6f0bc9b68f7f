using System.Linq;
using System.Xml.Linq;

namespace CalvoMex.BarcodeInput.Scanner
{
    /// <summary>
    /// The barcode scanner device.
    /// </summary>
    public class BarcodeScanner
    {
        /// <summary>
        /// Gets the scanner id.
        /// </summary>
        public string ScannerId { get; set; }
        /// <summary>
        /// Gets the serial number.
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Gets the device GUID.
        /// </summary>
        public string Guid { get; set; }
        /// <summary>
        /// Gets the device vendor id (VID).
        /// </summary>
        public string Vid { get; set; }

        /// <summary>
        /// Gets the device product id (PID).
        /// </summary>
        public string Pid { get; set; }

        /// <summary>
        /// Gets the device model number.
        /// </summary>
        public string ModelNumber { get; set; }

        /// <summary>
        /// Gets the device manufacture date (date of manufacture - DoM).
        /// </summary>
        public string ManufactureDate { get; set; }

        /// <summary>
        /// Gets the device firmware revision.
        /// </summary>
        public string Firmware { get; set; }

        /// <summary>
        /// Parses device XML, taking the first element with each name at any depth. Values are used
        /// untrimmed.
        /// </summary>
        public BarcodeScanner(string barcodeXml)
        {
            XDocument valuesDocument = XDocument.Parse(barcodeXml);

            // A missing scannerID becomes "0", while the other missing fields stay null.
            ScannerId = valuesDocument.Descendants("scannerID").FirstOrDefault()?.Value ?? "0";
            SerialNumber = valuesDocument.Descendants("serialnumber").FirstOrDefault()?.Value;
            Guid = valuesDocument.Descendants("GUID").FirstOrDefault()?.Value;
            Vid = valuesDocument.Descendants("VID").FirstOrDefault()?.Value;
            Pid = valuesDocument.Descendants("PID").FirstOrDefault()?.Value;
            ModelNumber = valuesDocument.Descendants("modelnumber").FirstOrDefault()?.Value;
            // DoM is the element name for the manufacture date.
            ManufactureDate = valuesDocument.Descendants("DoM").FirstOrDefault()?.Value;
            Firmware = valuesDocument.Descendants("firmware").FirstOrDefault()?.Value;
        }
    }
}
