/*
 * Code-behind for a compiled XAML grid used as a delivery note list item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.DeliveryNote
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeliveryNoteListItemView : Grid
	{
		public DeliveryNoteListItemView ()
		{
			// Loads the compiled XAML layout that defines this grid's content.
			InitializeComponent ();
		}
	}
}
