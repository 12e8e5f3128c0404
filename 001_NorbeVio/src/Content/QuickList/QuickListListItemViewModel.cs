/*
 * Wraps one quick list model as a list row, copying its id, item count and a display name, then
 * forwards taps to the owning list view model's item command after the base tap handling.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Resource.LocalizedStrings;
using System.Threading.Tasks;

namespace NorbeVio.Content.QuickList {
    public class QuickListListItemViewModel : BaseListItemViewModel {
        #region Constructor
        public QuickListListItemViewModel(QuickListListViewModel parent, QuicklistModel quickList) : base(parent) {
            _parent = parent;

            IdQuickList = quickList.IdQuickList;
            // A null, empty or whitespace-only name falls back to the localized default, so rows
            // never show a blank title.
            Name = string.IsNullOrWhiteSpace(quickList.Name) ? SharedStrings.QuickList_DefaultName : quickList.Name;
            // Lower-cased key, so "Groceries" and "groceries" sort alike.
            SortingName = Name.ToLower();
            ItemsCount = quickList.ItemsCount;
            Model = quickList;
        }
        #endregion

        #region Methods -> Protected
        protected override async Task ProcessTappedAsync() {
            await base.ProcessTappedAsync();
            // The parent's command may be unset, in which case a tap runs only the base handling.
            if (_parent.ItemTappedCommand != null) {
                await _parent.ItemTappedCommand.ExecuteAwaitable(this);
            }
        }
        #endregion

        #region Properties
        private readonly QuickListListViewModel _parent;
        public int IdQuickList {
            get; set;
        }

        public string Name {
            get; set;
        }

        public string SortingName {
            get; set;
        }

        public int ItemsCount {
            get; set;
        }

        public QuicklistModel Model {
            get;
        }

        public bool ShowContextMenu {
            get; set;
        }
        #endregion
    }
}
