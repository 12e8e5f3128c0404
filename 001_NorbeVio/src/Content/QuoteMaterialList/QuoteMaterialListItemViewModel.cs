/*
 * Wraps one MaterialListItemModel as a row of a quote material list, copying its values once at
 * construction and passing taps to the owning list's ItemTappedCommand with the row itself as the
 * argument.
 */
using System;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;

namespace NorbeVio.Content.QuoteMaterialList
{
    public class QuoteMaterialListItemViewModel : BaseListItemViewModel, IListItemWithKey
    {
        private readonly QuoteMaterialListViewModel _parent;

        /// <summary>
        /// Values are copied here, so later changes to the model do not show in this row.
        /// </summary>
        public QuoteMaterialListItemViewModel(MaterialListItemModel model, QuoteMaterialListViewModel parent, bool contextMenuVisible) : base(parent)
        {
            _parent = parent;
            ContextMenuVisible = contextMenuVisible;
            Id = model.Id;
            ArticleNumber = model.ArticleNumber;
            DescriptionText = model.Description;
            QuantityText = model.QuantityFormatted;
            OverallPrice = model.OverallPrice;
        }

        public int Id { get; set; }
        public string ArticleNumber { get; set; }
        public string DescriptionText { get; set; }
        public string QuantityText { get; set; }
        public double OverallPrice { get; set; }
        public bool ContextMenuVisible { get; set; }

        protected override async System.Threading.Tasks.Task ProcessTappedAsync()
        {
            // Taps are ignored while the parent has no command set.
            if (_parent.ItemTappedCommand != null)
                await _parent.ItemTappedCommand.ExecuteAwaitable(this);
        }

        /// <summary>
        /// Key returns Id, so the row's identity follows the model's Id.
        /// </summary>
        public int Key => Id;
    }
}
