/*
 * Wraps a material search model for display, exposing its fields as read-only passthroughs to
 * Inner and adding optional extra text. Taps are handed to the owning search content view model
 * along with the item itself.
 */
using System.Threading.Tasks;
using NorbeVio.Bll.Models.MaterialSearch;

namespace NorbeVio.Content.MaterialSearch.Base
{
    public abstract class BaseMaterialSearchItemViewModel : BaseListItemViewModel
    {
        protected BaseMaterialSearchItemViewModel(BaseMaterialSearchItemModel model, IMaterialSearchContentViewModelBase parent)
            : base(parent)
        {
            Parent = parent;
            Inner = model;
        }

        protected IMaterialSearchContentViewModelBase Parent { get; }

        public BaseMaterialSearchItemModel Inner { get; set; }

        public string Description => Inner.Description;

        public string ArticleNumber => Inner.ArticleNumber;

        public int FrSupplier => Inner.FrSupplier;

        public string OptionalContent { get; set; }

        /// <summary>
        /// False when OptionalContent is either null or empty.
        /// </summary>
        public bool HasOptionalContent => !string.IsNullOrEmpty(OptionalContent);

        public bool IsFavourite => Inner.IsFavourite;

        protected override async Task ProcessTappedAsync()
        {
            // The parent decides what a tap does and receives this item as the argument.
            await Parent.PublicProcessItemTapped(this);
        }
    }
}
