/*
 * Wizard variant of the order defect-info view with no additions.
 */
using Xamarin.Forms;

namespace NorbeVio.Content.DefectDescription.Order
{
    public class OrderWizardDefectInfoView : OrderDefectInfoView
    {
        public OrderWizardDefectInfoView()
        {
        }
    }
}
