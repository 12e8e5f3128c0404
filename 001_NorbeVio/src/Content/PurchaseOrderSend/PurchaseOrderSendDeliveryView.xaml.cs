/*
 * Code-behind for an absolute layout whose XAML markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.PurchaseOrderSend {

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PurchaseOrderSendDeliveryView : global::Xamarin.Forms.AbsoluteLayout {
		
		public PurchaseOrderSendDeliveryView () {
			// Generated from the XAML; skipping it leaves the layout without its children.
			this.InitializeComponent ();
		}
	}
}
