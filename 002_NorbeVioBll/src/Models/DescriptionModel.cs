/*
 * Carries a dated text entry tied by id to an order, an installation or a quote, with internal and
 * personal flags.
 */
using System;

namespace NorbeVio.Bll.Models
{
	public class DescriptionModel
	{
		#region Properties

		public int DescriptionId { get; set; }
		public int OrderNumber { get; set; }
		public DateTime Date { get; set; }
		public string Text { get; set; }
		public bool Internal { get; set; }
		public bool Personal { get; set; }
		public string Kb1 { get; set; }
		public string Kb2 { get; set; }
		public string Phase { get; set; }
		public int InstallationId { get; set; }
		public int QuoteOrderId { get; set; }

		#endregion
	}
}
