/*
 * Code-behind for the personal documents page; its constructor only loads the compiled XAML.
 */
using NorbeVio.Bll.Constants;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Documents
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DocumentsListViewPersonal : DocumentsListView
	{
	    public DocumentsListViewPersonal()
        {
		    InitializeComponent();
		}
	}
}
