/*
 * Picks the row view for each item of the hours-and-costs list. Items of the list item view model
 * get the quote template or the plain hours-and-costs template, depending on their quote flag. Any
 * other item is logged as an error and gets no template.
 */
using NorbeVio.Core.Logging;
using Xamarin.Forms;

namespace NorbeVio.Content.HoursAndCostsList
{
    public class HoursAndCostListItemTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate _hoursAndCostsTemplate;
        private readonly DataTemplate _quoteOrderHoursAndCostsTemplate;

        /// <summary>
        /// Both templates are built once here and reused for every item, so selection only hands
        /// back a cached instance.
        /// </summary>
        public HoursAndCostListItemTemplateSelector()
        {
            _hoursAndCostsTemplate = new DataTemplate(typeof(HoursAndCostsListItemView));
            _quoteOrderHoursAndCostsTemplate = new DataTemplate(typeof(QuoteHoursAndCostsListItemView));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is HoursAndCostsListItemViewModel hoursAndCostsListItemViewModel)
            {
                if (!hoursAndCostsListItemViewModel.IsQuoteHoursAndCostsModel)
                {
                    return _hoursAndCostsTemplate;
                }

                return _quoteOrderHoursAndCostsTemplate;
            }

            string itemType = item != null ? item.GetType().ToString() : string.Empty;
            Logger.Error($"HoursAndCostListItemTemplateSelector {item}, type {itemType}");
            return null;
        }
    }
}
