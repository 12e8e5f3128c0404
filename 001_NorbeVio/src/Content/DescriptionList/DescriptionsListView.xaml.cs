/*
 * Code-behind for a compiled XAML list view that hands its markup's SfListView to the shared
 * ListViewBase.
 */
using NorbeVio.Content.Shared;
using Syncfusion.ListView.XForms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.DescriptionList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DescriptionsListView : ListViewBase
	{
	    public DescriptionsListView ()
		{
			// Builds the markup and sets the ListView field that the override below returns.
			InitializeComponent ();
		}

	    public override SfListView ListViewControl => ListView;
    }
}
