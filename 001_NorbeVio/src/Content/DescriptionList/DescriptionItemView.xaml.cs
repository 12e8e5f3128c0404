/*
 * A Grid whose children and layout are built from its paired XAML markup by InitializeComponent.
 */
namespace NorbeVio.Content.DescriptionList
{
    using Xamarin.Forms;
    using NorbeVio.Extensions;
    using Resource.Graphics;

	public partial class DescriptionItemView : Grid {

		public DescriptionItemView() {
			InitializeComponent();
		}
	}
}
