/*
 * IMessage that carries one scan result, fixed at construction and read-only.
 */
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Core.Messaging
{
	public class NfcTagScannedMessage : IMessage
	{
		public ScanResult ScanResult { get; }

		public NfcTagScannedMessage(ScanResult scanResult)
		{
			ScanResult = scanResult;
		}
	}
}
