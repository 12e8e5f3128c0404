/*
 * Code-behind for the odometer entry layout, whose constructor only loads its compiled XAML
 * through InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Controls.Form;

namespace NorbeVio.Content.Timer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OdometerValueView : StackLayout
    {
        public OdometerValueView()
        {
            InitializeComponent();
        }
    }
}
