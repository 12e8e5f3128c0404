using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.CommonItemContent
{
	/// <summary>
	/// Checklist variant of the content view; all behaviour comes from the base view.
	/// </summary>
	public class CommonItemContentChecklistView : CommonItemContentView
    {
		public CommonItemContentChecklistView()
		{
		}
    }
}
