/*
 * Two-valued wizard mode with implicit numbering, so Order is 0 and Quote is 1.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Models;

namespace NorbeVio.Wizards.OrderWizard
{
    public enum OrderWizardMode
    {
        Order,
        Quote
    }
}
