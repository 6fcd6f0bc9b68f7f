/*
 * Named numeric status codes for scanner operations. Success is zero, and the failures fall into
 * ranges by hundreds: argument and device errors from 100, open and close states from 200, XML
 * handling from 300, firmware updates from 500.
 */
namespace CalvoMex.BarcodeInput.Scanner
{
    /// <summary>
    /// No underlying type is given, so each value is stored as an int.
    /// </summary>
    internal enum ScannerStatus
    {
        /// <summary>
        /// Success is the only member with value zero, so it is also this enum's default value.
        /// </summary>
        Success = 0,
        Locked = 10,
        InvalidAppHandle = 100,
        CommLibUnavailable = 101,
        NullBufferPointer = 102,
        InvalidBufferPointer = 103,
        IncorrectBufferSize = 104,
        DuplicateTypes = 105,
        IncorrectNumberOfTypes = 106,
        InvalidArg = 107,
        InvalidScannerId = 108,
        IncorrectNumberOfEvents = 109,
        DuplicateEventId = 110,
        InvalidEventId = 111,
        DeviceUnavailable = 112,
        InvalidOpcode = 113,
        InvalidType = 114,
        AsyncNotSupported = 115,
        OpcodeNotSupported = 116,
        OperationFailed = 117,
        RequestFailed = 118,
        /// <summary>
        /// Codes 200 to 202 name the scanner's opened and closed states.
        /// </summary>
        AlreadyOpened = 200,
        AlreadyClosed = 201,
        Closed = 202,
        /// <summary>
        /// Every code from 300 to 311 names an XML read, write or length failure.
        /// </summary>
        InvalidXml = 300,
        XmlReaderNotCreated = 301,
        XmlReaderInputNotSet = 302,
        XmlPropertyNotSet = 303,
        XmlWriterNotCreated = 304,
        XmlWriterOutputNotSet = 305,
        XmlWriterProprtyNotSet = 306,
        XmlElementCantRead = 307,
        XmlInvalidArg = 308,
        XmlWriteFail = 309,
        XmlInXmlLengthExceeded = 310,
        XmlExceedBufferLength = 311,
        NullPointer = 400,
        DuplicateClient = 401,
        FirmwareInvalidDatFile = 500,
        FirmwareUpdateFailedInScanner = 501,
        FirmwareReadFailedDatFile = 502,
        FirmwareUpdateInProgress = 503,
        FirmwareUpdateAlreadyAborted = 504,
        FirmwareUpdateAborted = 505,
        FirmwareScannerDetached = 506,
        FirmwareSwCampResident = 600,
    }
}
