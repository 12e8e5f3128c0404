using NorbeVio.Bll.Constants;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.HoursAndCostsDetails
{
    public partial class HoursAndCostDetailsView : AbsoluteLayout
    {
    }
}
