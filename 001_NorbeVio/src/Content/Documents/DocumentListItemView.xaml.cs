/*
 * Code-behind for a Grid whose layout comes from compiled XAML.
 */
using NorbeVio.Content.Documents;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Documents
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DocumentListItemView : Grid
	{
		public DocumentListItemView()
		{
			// Builds the children declared in XAML; without it the grid stays empty.
			InitializeComponent();
		}
	}
}
