/*
 * Holds the state a list's info bar binds to: the displayed, total and added item counts, the
 * chosen sorting field with its display name and order, the singular and plural item names, an
 * owner entity name, search mode, visibility and a command for the sorting label. Every property
 * is a plain getter over a private field, with a setter that goes through ViewModelBase's SetField
 * and passes the public property's name. Nothing here derives one value from another, so callers
 * must keep counts and names consistent themselves.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Core.ViewModels;
using System.Windows.Input;

namespace NorbeVio.Controls
{
    public class ListInfoBarViewModel : ViewModelBase, IListInfoBarViewModel
    {

        private int _selecteditemsCount;
        private int _totalItemsCount;
        private SortingFieldId _selectedSortingField;
        private SortingOrder _selectedSortingOrder;
        private ICommand _sortingLabelClickCommand;
        private string _ownerEntityName;
        private bool _searchMode;
        private string _itemNameSingular;
        private string _itemNamePlural;
        private string _selectedSortingFieldName;
        private bool _showSortingInfo;
        private int _addedItemsCount;
        private bool _isVisible;

        /// <summary>
        /// ShowSortingInfo and IsVisible start true, so a fresh bar is visible and shows its
        /// sorting info; counts start at 0, names at null, SearchMode at false and both sorting
        /// enums at their default values.
        /// </summary>
        public ListInfoBarViewModel()
        {
            _showSortingInfo = true;
            _isVisible = true;
        }


        #region IListInfoBarViewModel 

        /// <summary>
        /// Stores whatever command a caller assigns; no code in this class invokes it, and it stays
        /// null until set.
        /// </summary>
        public ICommand SortingLabelClickCommand
        {
            get { return _sortingLabelClickCommand; }
            set { SetField(ref _sortingLabelClickCommand, value, nameof(SortingLabelClickCommand)); }
        }

        /// <summary>
        /// Backed by _selecteditemsCount, so the field name and the property name differ; search
        /// for both when tracing this value.
        /// </summary>
        public int DisplayedItemsCount
        {
            get { return _selecteditemsCount; }
            set { SetField(ref _selecteditemsCount, value, nameof(DisplayedItemsCount)); }
        }

        public int TotalItemsCount
        {
            get { return _totalItemsCount; }
            set { SetField(ref _totalItemsCount, value, nameof(TotalItemsCount)); }
        }

        public SortingFieldId SelectedSortingField
        {
            get { return _selectedSortingField; }
            set { SetField(ref _selectedSortingField, value, nameof(SelectedSortingField)); }
        }

        public string SelectedSortingFieldName
        {
            get { return _selectedSortingFieldName; }
            set { SetField(ref _selectedSortingFieldName, value, nameof(SelectedSortingFieldName)); }
        }

        public SortingOrder SelectedSortingOrder
        {
            get { return _selectedSortingOrder; }
            set { SetField(ref _selectedSortingOrder, value, nameof(SelectedSortingOrder)); }
        }

        public string ItemNameSingular
        {
            get { return _itemNameSingular; }
            set { SetField(ref _itemNameSingular, value, nameof(ItemNameSingular)); }
        }

        public string ItemNamePlural
        {
            get { return _itemNamePlural; }
            set { SetField(ref _itemNamePlural, value, nameof(ItemNamePlural)); }
        }

        public string OwnerEntityName
        {
            get { return _ownerEntityName; }
            set { SetField(ref _ownerEntityName, value, nameof(OwnerEntityName)); }
        }

        public bool SearchMode
        {
            get { return _searchMode; }
            set { SetField(ref _searchMode, value, nameof(SearchMode)); }
        }

        public bool ShowSortingInfo
        {
            get { return _showSortingInfo; }
            set { SetField(ref _showSortingInfo, value, nameof(ShowSortingInfo)); }
        }

        /// <summary>
        /// Kept apart from TotalItemsCount and DisplayedItemsCount; setting it does not change
        /// either of them.
        /// </summary>
        public int AddedItemsCount
        {
            get { return _addedItemsCount; }
            set { SetField(ref _addedItemsCount, value, nameof(AddedItemsCount)); }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetField(ref _isVisible, value, nameof(IsVisible)); }
        }

        #endregion
    }
}
