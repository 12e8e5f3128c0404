/*
 * Checklist variant of CommonItemContentView that only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.CommonItemContent
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CommonItemContentChecklistView : CommonItemContentView
    {
		public CommonItemContentChecklistView()
		{
		    InitializeComponent();
		}
    }
}
