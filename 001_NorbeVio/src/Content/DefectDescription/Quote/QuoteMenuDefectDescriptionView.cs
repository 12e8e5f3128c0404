/*
 * Reuses the order menu defect description view for quotes and adds no members.
 */
using NorbeVio.Content.DefectDescription.Order;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.DefectDescription.Quote
{
    public class QuoteMenuDefectDescriptionView : OrderMenuDefectDescriptionView
    {
    }
}
