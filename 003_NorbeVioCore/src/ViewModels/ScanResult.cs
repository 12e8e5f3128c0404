/*
 * Result of a scan: it counts as successful exactly when no Exception is set, whatever Text or Url
 * hold.
 */
using System;

namespace NorbeVio.Core.ViewModels
{
    public class ScanResult
    {
        public ScanResult()
        {
        }

        public string Text { get; set; }
        public Exception Exception { get; set; }

        public bool IsSuccessfulScan
        {
            get { return this.Exception == null; }
        }

        public Uri Url { get; set; }
    }
}
