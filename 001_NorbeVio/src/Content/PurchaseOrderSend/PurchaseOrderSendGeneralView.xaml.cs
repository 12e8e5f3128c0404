/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.PurchaseOrderSend
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PurchaseOrderSendGeneralView : ContentView
    {
        public PurchaseOrderSendGeneralView ()
		{
			// Builds the controls declared in XAML; named elements are null until this runs.
			InitializeComponent ();
		}
	}
}
