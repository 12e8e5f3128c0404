/*
 * Pairs an icon and a text as a choosable option; Checked starts false and is set by callers.
 */
namespace NorbeVio.Bll.Models
{
	public class DeliveryNoteTypeItemModel
	{
		public bool Checked { get; set; }
		public string Icon { get; set; }
		public string Text { get; set; }

		public DeliveryNoteTypeItemModel(string icon, string text)
		{
			this.Icon = icon;
			this.Text = text;
		}
	}
}
