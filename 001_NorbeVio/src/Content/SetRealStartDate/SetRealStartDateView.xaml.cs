/*
 * Code-behind for a StackLayout whose content comes from its paired XAML markup.
 */
using NorbeVio.Content.FinishOrder;
using NorbeVio.Converters;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;

namespace NorbeVio.Content.SetRealStartDate
{
    public partial class SetRealStartDateView : StackLayout
    {
        public SetRealStartDateView()
        {
            // Builds the children declared in XAML; without this call the layout stays empty.
            InitializeComponent();
        }
    }
}
