/*
 * Code-behind for a compiled-XAML StackLayout; its constructor only loads the markup-defined
 * content through InitializeComponent.
 */
using NorbeVio.Core.Composition;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.SettingsOptions
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsOptionsView : StackLayout
	{
		public SettingsOptionsView()
		{
			InitializeComponent();
		}
	}
}
