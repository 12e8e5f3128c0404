/*
 * Extends ScanResult with the ZXing Result produced by a barcode decode.
 */
using NorbeVio.Core.ViewModels;
using ZXing;

namespace NorbeVio.Content.Test
{
    public class BarcodeScanResult : ScanResult
    {
        public Result BarcodeResult { get; set; }
    }
}
