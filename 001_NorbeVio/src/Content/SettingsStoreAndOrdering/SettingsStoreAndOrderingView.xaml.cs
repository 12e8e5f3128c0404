/*
 * Code-behind for a compiled-XAML StackLayout whose content comes entirely from its markup.
 */
using NorbeVio.Controls;
using NorbeVio.Controls.Form;
using NorbeVio.Core.Composition;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.SettingsStoreAndOrdering
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsStoreAndOrderingView : StackLayout
    {
        public SettingsStoreAndOrderingView()
        {
            // Builds the children declared in XAML; without this call the layout stays empty.
            InitializeComponent();
        }
    }
}
