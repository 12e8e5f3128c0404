/*
 * Adapts a quote order to the categories screen: LoadModel copies the quote's three category IDs
 * into a new CategoriesModel, and SaveModel writes the edited IDs back onto the same quote
 * instance, then persists it through the quote order manager.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;

namespace NorbeVio.Content.OrderDetails.Categories
{
    public class CategoriesQuoteContext : ICategoriesCommonContext
    {
        private readonly QuoteOrderModel _quote;
        private readonly IQuoteOrderManager _quoteOrderManager;

        public bool IsReadOnly { get; }

        public CategoryControlMode Mode { get; }


        public CategoriesQuoteContext(IQuoteOrderManager quoteOrderManager, QuoteOrderModel quote, bool isReadOnly)
        {
            _quote = quote;
            _quoteOrderManager = quoteOrderManager;
            IsReadOnly = isReadOnly;
        }

        public CategoriesModel LoadModel()
        {
            // Both role flags are true, so the MainParticipant and OfficialInCharge settings never
            // by themselves block editing a quote.
            return new CategoriesModel(_quote.MainCategoryId, _quote.ExtraCategory1Id, _quote.ExtraCategory2Id, true, true);
        }

        public void SaveModel(CategoriesModel model, IOrderManager orderManager)
        {
            _quote.MainCategoryId = model.DefaultCategory;
            _quote.ExtraCategory1Id = model.Extra1Category;
            _quote.ExtraCategory2Id = model.Extra2Category;
            _quoteOrderManager.SaveQuoteOrderModel(_quote);
        }
    }
}
