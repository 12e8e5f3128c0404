/*
 * Binds radio buttons to QuoteOrderPricingType values by passing a caption, and optionally its
 * value, to the RadioButtonExModel constructors.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Controls;

namespace NorbeVio.Content.QuoteInfo
{
    public class PricingTypeRadioButtonModel : RadioButtonExModel<QuoteOrderPricingType>
    {
        public PricingTypeRadioButtonModel(string text) : base(text)
        {

        }

        public PricingTypeRadioButtonModel(string text, QuoteOrderPricingType tag) : base(text, tag)
        {

        }
    }
}
