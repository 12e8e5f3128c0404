/*
 * Code-behind for a compiled XAML page; its constructor only calls InitializeComponent, which
 * builds the controls defined in the page's XAML.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Content.AddressLocation;
using NorbeVio.Content.Shared;
using NorbeVio.Controls.Form;
using NorbeVio.Core.Composition;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.OrderWorkLocation
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OrderWorkLocationAddressDetailsView
	{
		public OrderWorkLocationAddressDetailsView()
		{
			InitializeComponent();
		}
	}
}
