using System;

namespace CalvoMex.BarcodeInput.Scanner
{
    /// <summary>
    /// The barcode event data class.
    /// </summary>
    public class BarcodeReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// The barcode.
        /// </summary>
        public string Barcode { get; }

        /// <summary>
        /// Carries the scanned barcode text; it is set once and read-only.
        /// </summary>
        public BarcodeReceivedEventArgs(string barcode)
        {
            Barcode = barcode;
        }
    }
}
