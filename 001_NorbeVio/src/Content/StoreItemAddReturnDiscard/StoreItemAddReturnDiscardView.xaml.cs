/*
 * Code-behind for an absolutely positioned view whose XAML markup is compiled.
 */
namespace NorbeVio.Content.StoreItemAddReturnDiscard
{
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StoreItemAddReturnDiscardView : AbsoluteLayout
	{
		public StoreItemAddReturnDiscardView()
		{
			// Creates the child elements declared in the paired XAML.
			InitializeComponent();
		}
	}
}
