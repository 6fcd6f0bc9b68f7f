/*
 * Scanner kinds stored as short values 1 to 8; no member is zero.
 */
namespace CalvoMex.BarcodeInput.Scanner
{
    internal enum ScannerTypes : short
    {
        All = 1,
        Snapi = 2,
        Ssi = 3,
        Rsm = 4,
        Imaging = 5,
        Ibmhid = 6,
        Nixmodb = 7,
        Hidkb = 8,
    }
}
