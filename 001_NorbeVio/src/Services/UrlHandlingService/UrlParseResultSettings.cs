using NorbeVio.Core.ViewModels;

namespace NorbeVio.Services.UrlHandlingService
{
	/// <summary>
	/// Contains the parameters of a parsed Url which should change the local settings
	/// </summary>
	public class UrlParseResultSettings : UrlParseResult
	{
		/// <summary>
		/// Specifies the address being used when synchronizing
		/// </summary>
		public string Address { get; set; }
		
		/// <summary>
		/// Specifies the port being used when synchronizing
		/// </summary>
		public int Port { get; set; }
	}
}
