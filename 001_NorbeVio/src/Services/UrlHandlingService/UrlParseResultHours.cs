using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Sync;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Services.UrlHandlingService
{
	/// <summary>
	/// Contains the parameters of a parsed Url which should start the Hours and Costs details page
	/// </summary>
	public class UrlParseResultHours : UrlParseResult
	{
		/// <summary>
		/// The salary code for the time entry
		/// </summary>
		public int SalaryCode { get; set; }
		
		/// <summary>
		/// How many hours did the employe work
		/// </summary>
		public double Quantity { get; set; }
		
		/// <summary>
		/// On which order should the Hours or Cost being refreshed
		/// </summary>
		public int OrderId { get; set; }

		/// <summary>
		/// Grouping 1
		/// </summary>
		public string Grouping1 { get; set; }

		/// <summary>
		/// Grouping 2
		/// </summary>
		public string Grouping2 { get; set; }

		/// <summary>
		/// Grouping 3
		/// </summary>
		public string Grouping3 { get; set; }
	}
}
