namespace CalvoMex.BarcodeInput.Scanner
{
    /// <summary>
    /// The kind of scan event, kept as the caller passes it.
    /// </summary>
    internal enum BarcodeEventType
    {
    }
}
