/*
 * Turns one ArticleQueryItemModel into a row for the store item request list. It copies the name,
 * owner and phone, formats a localized stock text from the stock level, and picks an icon from
 * that same level.
 */
using NorbeVio.Content.Shared;
using NorbeVio.Bll.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.StoreItemRequest
{
    public class StoreItemRequestItemViewModel : BaseListItemViewModel
    {
        public StoreItemRequestItemViewModel(IListItemMenuSupport menuSupport, ArticleQueryItemModel model) : base(menuSupport)
        {
            Name = model.Name;
            Owner = model.Owner;
            StocklevelText = string.Format(SharedStrings.ArticleList_Stock, model.StockLevel);

            // Only stock levels 0 and 1 choose an icon; any other value leaves Icon null.
            if (model.StockLevel == 0)
            {
                Icon = Forms.DepartmentStore;
            }
            else if (model.StockLevel == 1)
            {
                Icon = Forms.Van;
            }

            Phone = model.Phone;
        }

        public string Phone { get; set; }
        public string Icon { get; set; }
        public string Name { get; set; }
        public string Owner { get; set; }
        public string StocklevelText { get; set; }

        /// <summary>
        /// A null or empty phone gives false.
        /// </summary>
        public bool HasPhone => !string.IsNullOrEmpty(Phone);
    }
}
