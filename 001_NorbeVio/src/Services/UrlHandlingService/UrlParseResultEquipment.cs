using NorbeVio.Core.ViewModels;

namespace NorbeVio.Services.UrlHandlingService
{
	/// <summary>
	/// Contains the parameters of a parsed Url which should start the page with filtered equipment
	/// </summary>
	public class UrlParseResultEquipment : UrlParseResult
	{
		/// <summary>
		/// The ID of the equipment
		/// </summary>
		public string ID { get; set; }

		/// <summary>
		/// The Serial Number of the equipment
		/// </summary>
		public string SerialNumber { get; set; }

		/// <summary>
		/// The value of a barcode or an RFID chip
		/// </summary>
		public string ScanningValue { get; set; }
	}
}
