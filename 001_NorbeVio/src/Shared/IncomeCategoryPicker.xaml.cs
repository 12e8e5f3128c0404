/*
 * Code-behind for a XAML view whose constructor only loads its compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Shared
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IncomeCategoryPicker
	{
		public IncomeCategoryPicker ()
		{
			InitializeComponent ();
        }
	}
}
