using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace NorbeVio.Content.CommonItemDetails
{
	/// <summary>
	/// Service task variant of the details view; all layout comes from the base view.
	/// </summary>
	public class CommonItemServiceTaskDetailsView : CommonItemDetailsView
    {
		public CommonItemServiceTaskDetailsView()
		{
		}
    }
}
