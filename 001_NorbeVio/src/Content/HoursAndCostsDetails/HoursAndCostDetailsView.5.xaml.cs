using NorbeVio.Bll.Constants;
using NorbeVio.Interface;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.HoursAndCostsDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HoursAndCostDetailsView : AbsoluteLayout
    {
        /// <summary>
        /// Code-behind adds no logic; the XAML binds all field values, enabled states and invalid
        /// flags to the binding context.
        /// </summary>
        public HoursAndCostDetailsView()
        {
            // Loads the XAML layout.
            InitializeComponent();
        }
    }
}
