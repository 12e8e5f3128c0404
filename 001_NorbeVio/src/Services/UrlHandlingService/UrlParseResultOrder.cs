using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Sync;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Services.UrlHandlingService
{
	/// <summary>
	/// Contains the parameters of a parsed Url which should open an Order or Service Call
	/// </summary>
	public class UrlParseResultOrder : UrlParseResult
	{
		/// <summary>
		/// The ID of Order or Service Call
		/// </summary>
		public string ID { get; set; }
	}
}
