/*
 * Holds one line of a delivery note; quantity, VAT and order unit are doubles, while the line
 * number is text.
 */
namespace NorbeVio.Bll.Models
{
	public class DeliveryNoteItem
	{
		#region Properties

		public string ItemNumber { get; set; }
		public string Description { get; set; }
		public double Amount { get; set; }
		public string MeasurementUnit { get; set; }
		public double Vat { get; set; }
		public double OrderUnit { get; set; }
		public string LineNumber { get; set; }

		#endregion
	}
}
