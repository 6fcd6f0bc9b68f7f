namespace CalvoMex.BarcodeInput.Scanner
{
    /// <summary>
    /// The symbology code of a scan, kept as the scanner sends it.
    /// </summary>
    internal enum BarcodeDataType
    {
    }
}
