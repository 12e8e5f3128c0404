/*
 * Builds a list search bar from XAML and hands its search entry to the shared base class through
 * an overridden property.
 */
using NorbeVio.Controls;
using NorbeVio.Controls.Form;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MaterialList
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MaterialListSearchBar : ListSearchBarBase
	{
		public MaterialListSearchBar()
		{
			// This creates SearchBox, so SearchTextControl returns null until it has run.
			InitializeComponent();
		}

		protected override SearchEntryBox SearchTextControl
		{
			get { return SearchBox; }
		}
	}
}
