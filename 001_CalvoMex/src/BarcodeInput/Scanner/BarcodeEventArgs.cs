/*
 * Parses one scan's XML reply from a barcode scanner, together with its event type code, into
 * read-only event data. All parsing happens in the constructor. Scan fields come from
 * outArgs/arg-xml/scandata, the scanner id comes from outArgs itself, and every value is trimmed
 * first.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace CalvoMex.BarcodeInput.Scanner
{
    /// <summary>
    /// The data for barcode scan events.
    /// </summary>
    class BarcodeEventArgs : EventArgs
    {
        private readonly byte[] _dataLabel;
        private readonly BarcodeDataType _dataType;
        private readonly BarcodeEventType _eventType;
        private readonly Guid _guid;
        private readonly string _modelNumber;
        private readonly byte[] _rawData;
        private readonly int _scannerId;
        private readonly string _serialNumber;

        public byte[] DataLabel
        {
            get { return _dataLabel; }
        }

        public BarcodeDataType DataType
        {
            get { return _dataType; }
        }

        public BarcodeEventType EventType
        {
            get { return _eventType; }
        }

        public Guid Guid
        {
            get { return _guid; }
        }

        public string ModelNumber
        {
            get { return _modelNumber; }
        }

        public byte[] RawData
        {
            get { return _rawData; }
        }

        public int ScannerId
        {
            get { return _scannerId; }
        }

        public string SerialNumber
        {
            get { return _serialNumber; }
        }

        public BarcodeEventArgs(short eventType, string pscanData)
        {
            // Element returns null for a missing name, so any absent element here or below throws
            // NullReferenceException.
            var outArgsElement = XDocument.Parse(pscanData).Element("outArgs");
            var scandataElement = outArgsElement.Element("arg-xml").Element("scandata");

            // Each token loses "0x" and parses as hex: "0x0A 0xFF" gives {10, 255}. Two spaces in
            // a row leave an empty token, which throws FormatException.
            _dataLabel =
                scandataElement.Element("datalabel").Value.Trim().Split(' ').Select(
                    s => byte.Parse(s.Replace("0x", string.Empty), NumberStyles.HexNumber)).ToArray();
            // Cast to the enum without checking that the number names a member; the event type
            // below is cast the same way.
            _dataType = (BarcodeDataType)int.Parse(scandataElement.Element("datatype").Value.Trim());
            _eventType = (BarcodeEventType)eventType;
            // Guid.Parse throws FormatException on text that is not a GUID.
            _guid = Guid.Parse(scandataElement.Element("GUID").Value.Trim());
            _modelNumber = scandataElement.Element("modelnumber").Value.Trim();
            _rawData =
                scandataElement.Element("rawdata").Value.Trim().Split(' ').Select(
                    s => byte.Parse(s.Replace("0x", string.Empty), NumberStyles.HexNumber)).ToArray();
            _scannerId = int.Parse(outArgsElement.Element("scannerID").Value.Trim());
            _serialNumber = scandataElement.Element("serialnumber").Value.Trim();
        }
    }
}
