/*
 * Code-behind for a popup built on an AbsoluteLayout, whose constructor loads its compiled XAML
 * markup through InitializeComponent.
 */
using NorbeVio.Core.Composition;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.SettingsSystemTools
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UploadDatabasePopupView : AbsoluteLayout
	{
        public UploadDatabasePopupView ()
		{
			InitializeComponent ();
		}
	}
}
