/*
 * Reuses the order defect info view for quotes and adds no members of its own.
 */
using NorbeVio.Content.DefectDescription.Order;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.DefectDescription.Quote
{
    public class QuoteDefectInfoView : OrderDefectInfoView
    {
    }
}
