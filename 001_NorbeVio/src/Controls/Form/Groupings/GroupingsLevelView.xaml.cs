/*
 * Code-behind for a XAML-defined StackLayout whose content InitializeComponent builds.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls.Form.Groupings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GroupingsLevelView : StackLayout
	{
		public GroupingsLevelView ()
		{
			InitializeComponent ();
        }
	}
}
