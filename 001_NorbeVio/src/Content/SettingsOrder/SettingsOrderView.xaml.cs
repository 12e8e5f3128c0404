/*
 * Code-behind for a compiled XAML view; its constructor just builds the layout declared in markup.
 */
namespace NorbeVio.Content.SettingsOrder
{
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorbeVio.Shared;
using NorbeVio.Controls.Form;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Resource.Graphics;
using NorbeVio.Converters;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsOrderView : ContentView
	{
		public SettingsOrderView()
		{
			// Fields for named XAML elements stay null until this call runs.
			InitializeComponent();
		}
	}
}
