/*
 * Code-behind for a XAML view compiled at build time, whose constructor only loads the markup.
 */
using NorbeVio.Core.Enums;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.OrderDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralUserControlView
    {
        public GeneralUserControlView()
        {
            // Without this call, the controls declared in the XAML are never created.
            InitializeComponent();
        }
    }
}
