/*
 * Abstract base view model for a material search list that combines text search, barcode scans,
 * navigation through a tree of item groups, favourites, and adding articles to a quote or an
 * order. InitializeAsync stores the context data, sets up the search bar and loads the first
 * items. Scans, list option changes, reactivation and the group commands all reload through
 * UpdateItemsAsync; the group commands pass true and every other caller passes false. Opened
 * groups are kept on a stack whose top is the current parent group, and derived classes fill
 * ItemGroups and call UpdateOpenedGroups. Favourite changes go out as messenger messages, and a
 * message from another sender only marks the list as stale so it reloads on its next reactivation.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content;
using NorbeVio.Content.ArticleRequest;
using NorbeVio.Content.MaterialDetails;
using NorbeVio.Content.MaterialSearch.Favourite;
using NorbeVio.Content.MaterialSearch.ItemPackage;
using NorbeVio.Content.MaterialSearch.OrderMaterials;
using NorbeVio.Content.QuoteMaterialDetails;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Controls.Form.ItemPicker;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models;
using NorbeVio.Messages;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorbeVio.Content.MaterialSearch.Base
{
    public abstract class MaterialSearchContentViewModelBase<TViewModel, TContext> : ListViewModel<TViewModel, TContext>, IMaterialSearchContentViewModelBase, IListItemMenuSupport
        where TViewModel : BaseMaterialSearchItemViewModel
        where TContext : class
    {
        /// <summary>
        /// Compared with an item's FrSupplier in GetListItemMenuParameters to set the
        /// internal-article flag of the context menu.
        /// </summary>
        private const int PricelistSupplierIndicatesPackage = -2;

        protected readonly MaterialSearchSearchBarViewModel SearchPanelVM;

        /// <summary>
        /// Groups opened from the root, newest on top. An empty stack means the list is at the
        /// root. OpenGroupCommandHandler pushes onto it and GoToPrevGroupCommandHandler pops from
        /// it.
        /// </summary>
        protected Stack<ItemGroupModel> ParentGroups;

        private readonly IMaterialManager _materialManager;
        private readonly IFavoriteManager _favoriteManager;
        private readonly IMaterialHelperManager _materialHelperManager;

        private IReadOnlyCollection<ItemGroupModel> _itemGroups;
        private IReadOnlyCollection<ItemGroupModel> _openedGroups;
        private readonly AddOption[] _addOptions;

        public List<BaseMaterialSearchItemViewModel> BaseItems { get; private set; }
        public MaterialSearchViewModel.ViewMode ViewMode { get; set; }
        public bool SortOrOptionsChangedFromExternal { get; protected set; }

        public Func<BaseMaterialSearchItemViewModel, Task> SearchResultedSingleItem { get; set; }

        public bool SearchResultedSingleItemDisableFirstRun { get; set; }

        public Func<BaseMaterialSearchItemViewModel, Task> ItemTapped { get; set; }

        /// <summary>
        /// Set for the whole of HandleScanResult, including the awaited reload, so overrides can
        /// tell an update started by a scan from other updates.
        /// </summary>
        protected bool _handlingScanResult;

        /// <summary>
        /// Lets a derived class treat the current parent group as childless even when its
        /// HasChildren is true, which turns TreeNavigationMode off.
        /// </summary>
        protected bool ParentItemGroupHasNoChildren;

        /// <summary>
        /// A null result or blank scan text skips the reload, but the scan flag is still set and
        /// then cleared.
        /// </summary>
        public async Task HandleScanResult(ScanResult result)
        {
            _handlingScanResult = true;

            if (!string.IsNullOrWhiteSpace(result?.Text))
            {
                SearchBarVM.SearchText = result?.Text;
                await UpdateItemsAsync(false);
            }

            _handlingScanResult = false;
        }

        public override SearchBarViewModelBase SearchBarVM => SearchPanelVM;

        /// <summary>
        /// Replacing Items rebuilds BaseItems as a new list of the same items seen through the
        /// non-generic base type and raises its change notification. Adding to or removing from the
        /// existing collection does not update BaseItems, because it is rebuilt only in this
        /// setter.
        /// </summary>
        public override ObservableCollection<TViewModel> Items
        {
            get => base.Items;
            protected set
            {
                base.Items = value;
                BaseItems = Items.Select(item => (BaseMaterialSearchItemViewModel)item).ToList();
                OnPropertyChanged("BaseItems");
            }
        }

        /// <summary>
        /// Example: with navigation enabled and group A on the stack, the result is true when
        /// A.HasChildren is true and the override flag is false, and false once the flag is set. At
        /// the root it is true whenever navigation is enabled. Because this is computed,
        /// UpdateOpenedGroups raises its change notification explicitly.
        /// </summary>
        public bool TreeNavigationMode => GroupsNavigationEnabled && (ParentItemGroup == null || (ParentItemGroup.HasChildren && !ParentItemGroupHasNoChildren));

        public IReadOnlyCollection<ItemGroupModel> ItemGroups
        {
            get => _itemGroups;
            protected set => SetField(ref _itemGroups, value);
        }

        public ItemGroupModel ParentItemGroup => ParentGroups.Count <= 0 ? null : ParentGroups.Peek();

        public ICommand OpenGroupCommand { get; }
        public ICommand GoToPrevGroupCommand { get; }

        public IReadOnlyCollection<ItemGroupModel> OpenedGroups
        {
            get => _openedGroups;
            private set => SetField(ref _openedGroups, value);
        }

        public IListInfoBarViewModel GroupsListInfoBarVM { get; }

        public bool GroupsNavigationEnabled { get; protected set; }

        protected MaterialSearchContextData ContextData { get; private set; }

        /// <summary>
        /// Searches run on demand only, because the search bar is set not to search while typing.
        /// The favourite-message subscription made here is removed in OnUnsubscribe. The add
        /// options use values 0 for a miscellaneous article and 1 for an article with a number,
        /// which AddNewSelectionChanged checks.
        /// </summary>
        protected MaterialSearchContentViewModelBase(ISharedPreferences sharedPreferences, MenuController menuController,
            ISettingsManager settingsManager,
            IMaterialManager materialManager,
            IFavoriteManager favoriteManager,
            IMaterialHelperManager materialHelperManager)
            : base(sharedPreferences, menuController, settingsManager)
        {
            _materialManager = materialManager;
            _favoriteManager = favoriteManager;
            _materialHelperManager = materialHelperManager;
            ReloadOnSortingChanged = true;

            ParentGroups = new Stack<ItemGroupModel>();
            OpenGroupCommand = new CustomCommand(OpenGroupCommandHandler);
            GoToPrevGroupCommand = new CustomCommand(GoToPrevGroupCommandHandler);

            SearchPanelVM = new MaterialSearchSearchBarViewModel
            {
                SearchTextType = SearchBarViewModelBase.SearchTypeEnum.NoSearchWhenTyping
            };

            Messenger.Subscribe<MaterialSearchFavouriteChangedMessage>(this, HandleFavouriteChangedMessage);

            GroupsListInfoBarVM = new ListInfoBarViewModel
            {
                ShowSortingInfo = false
            };

            _addOptions = new[]
            {
                new AddOption { Label = SharedStrings.MaterialSearch_MiscellaneousArticle, Value = 0 },
                new AddOption { Label = SharedStrings.MaterialSearch_ArticleWithNumber, Value = 1 }
            };
        }

        protected override void OnUnsubscribe()
        {
            base.OnUnsubscribe();
            Messenger.Unsubscribe<MaterialSearchFavouriteChangedMessage>(this);
        }

        /// <summary>
        /// The external ItemTapped callback is awaited first and the default handling always
        /// follows. The cast to TViewModel throws InvalidCastException if the item belongs to
        /// another subtype.
        /// </summary>
        public async Task PublicProcessItemTapped(BaseMaterialSearchItemViewModel item)
        {
            if (ItemTapped != null)
            {
                await ItemTapped(item);
            }
            await ProcessItemTappedAsync((TViewModel)item);
        }

        public async Task PublicProcessContextMenuItemAsync(MenuItemViewModel item)
        {
            await ProcessContextMenuItemAsync(item);
        }

        /// <summary>
        /// ContextData must be set before the items load, because the add handlers read its quote,
        /// order and installation ids.
        /// </summary>
        public async Task InitializeAsync(MaterialSearchContextData contextData)
        {
            ContextData = contextData;

            await OnInitializeAsync();
        }

        /// <summary>
        /// The search bar is initialized and marked as initialized before the first load, so that
        /// UpdateItemsAsync sees a ready search bar.
        /// </summary>
        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            GroupsListInfoBarVM.ItemNamePlural = SharedStrings.MaterialSearch_ArticleGroups_Pl;
            GroupsListInfoBarVM.ItemNameSingular = SharedStrings.MaterialSearch_ArticleGroups_Si;

            InitializeSearchBarVM();
            SearchBarVM.MarkAsInitialized();

            await UpdateItemsAsync(false);
        }

        /// <summary>
        /// Base menu handling runs first, then the menu id is matched here. Favourite messages are
        /// sent with this instance as sender, so HandleFavouriteChangedMessage does not invalidate
        /// this list but does invalidate the others. The lookup lambda passed when adding a
        /// favourite uses a nonzero FrSupplier as its last argument.
        /// </summary>
        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, TViewModel model)
        {
            await base.ProcessListItemMenuAsync(menuItem, model);

            switch (menuItem.MenuId)
            {
                case MenuItemModelId.MaterialSearchListAddToFavorites:
                    _favoriteManager.AddItemToFavorite(model.ArticleNumber, model.FrSupplier, true,
                        () => _materialHelperManager.FindMaterialInMultipleSources(model.ArticleNumber, model.FrSupplier, true, model.FrSupplier != 0));
                    Messenger.Send(new MaterialSearchFavouriteChangedMessage(model, ModelChangeType.Updated), this);
                    break;

                case MenuItemModelId.MaterialSearchListRemoveFromFavorites:
                    _favoriteManager.RemoveItemFromFavorite(model.ArticleNumber, model.FrSupplier);
                    Messenger.Send(new MaterialSearchFavouriteChangedMessage(model, ModelChangeType.Removed), this);
                    break;

                case MenuItemModelId.MaterialSearchListItemRequest:
                    await Navigation.NavigateToAsync<ArticleRequestDetailsViewModel, ArticleRequestDetailsViewModel.NavigationData>(new ArticleRequestDetailsViewModel.NavigationData { Article = model });
                    break;

                case MenuItemModelId.MaterialSearchListMaterialInfo:
                    await Navigation.NavigateToAsync<ArticleRequestDetailsViewModel, ArticleRequestDetailsViewModel.NavigationData>(new ArticleRequestDetailsViewModel.NavigationData { Article = model, IsReadOnly = true });
                    break;
            }
        }

        /// <summary>
        /// Only raises a flag. The reload is deferred to OnReactivateAsync.
        /// </summary>
        public void Invalidate() => SortOrOptionsChangedFromExternal = true;

        public async Task ReactivateAsync()
        {
            await OnReactivateAsync();
        }

        /// <summary>
        /// The argument must be an ItemGroupModel. It becomes the new parent group before the
        /// reload.
        /// </summary>
        public async Task OpenGroupCommandHandler(object arg)
        {
            ItemGroupModel itemGroup = (ItemGroupModel)arg;
            ParentGroups.Push(itemGroup);
            await UpdateItemsAsync(true);
        }

        /// <summary>
        /// Pops until the top group has the same Id as the argument. Example: with the stack A, B,
        /// C (C on top) and A as the argument, C and B are popped and A stays as the parent. If no
        /// group matches, the stack empties and the list returns to the root.
        /// </summary>
        public async Task GoToPrevGroupCommandHandler(object arg)
        {
            ItemGroupModel itemGroup = (ItemGroupModel)arg;
            while (ParentGroups.Any() && ParentGroups.Peek().Id != itemGroup.Id)
            {
                ParentGroups.Pop();
            }
            await UpdateItemsAsync(true);
        }

        /// <summary>
        /// When article numbers are restricted by settings, the picker is skipped and the
        /// miscellaneous option (value 0) is applied directly. Otherwise a popup offers both
        /// options, shows their Label property and reports the choice to AddNewSelectionChanged.
        /// </summary>
        public virtual async Task AddItemHandlerAsync()
        {
            if (Settings.ArticleNumberMustBeFromPriceListOrMisc)
            {
                AddNewSelectionChanged(_addOptions.First(x => x.Value == 0));
            }
            else
            {
                var prms = new ItemPickerParams(AddOption.LabelProperty.PropertyName, null, SharedStrings.MaterialSearch_AddTitle, null, false, _addOptions.Length, _addOptions, null, null, AddNewSelectionChanged, null);
                await Dialog.ShowPopupAsync<ItemPickerPopupViewModel, ItemPickerParams>(prms, PopupStyles.Auto());
            }
        }

        /// <summary>
        /// ViewMode picks between quote and order, and the option value picks the article type.
        /// Only an AddOption with value 0 means miscellaneous; any other selection, including null,
        /// leads to the add-with-number screen.
        /// </summary>
        private async void AddNewSelectionChanged(object selectedItem)
        {
            if (ViewMode == MaterialSearchViewModel.ViewMode.AddToQuote)
            {
                if (selectedItem is AddOption addOption && addOption.Value == 0)
                {
                    await AddMiscellaneousArticleToQuote();
                }
                else
                {
                    await AddArticleWithNumberToQuote();
                }
            }
            else
            {
                if (selectedItem is AddOption addOption && addOption.Value == 0)
                {
                    await AddMiscellaneousArticleToOrder();
                }
                else
                {
                    await AddArticleWithNumberToOrder();
                }
            }
        }

        /// <summary>
        /// Needs ContextData.QuoteId to have a value, otherwise Nullable.Value throws
        /// InvalidOperationException.
        /// </summary>
        private async Task AddArticleWithNumberToQuote()
        {
            await Navigation.NavigateToAsync<QuoteMaterialDetailsViewModel, QuoteMaterialDetailsViewModel.NavigationData>(
                QuoteMaterialDetailsViewModel.NavigationData.AddWithNumber(ContextData.QuoteId.Value)
            );
        }

        /// <summary>
        /// Needs ContextData.QuoteId to have a value, as in AddArticleWithNumberToQuote.
        /// </summary>
        private async Task AddMiscellaneousArticleToQuote()
        {
            await Navigation.NavigateToAsync<QuoteMaterialDetailsViewModel, QuoteMaterialDetailsViewModel.NavigationData>(
                QuoteMaterialDetailsViewModel.NavigationData.AddMiscellaneous(ContextData.QuoteId.Value)
            );
        }

        private async Task AddMiscellaneousArticleToOrder()
        {
            await Navigation.NavigateToAsync<MaterialDetailsViewModel, MaterialDetailsViewModel.NavigationData>(
                MaterialDetailsViewModel.NavigationData.AddMiscellaneous(ContextData.OrderId, ContextData.InstallationId)
            );
        }

        private async Task AddArticleWithNumberToOrder()
        {
            await Navigation.NavigateToAsync<MaterialDetailsViewModel, MaterialDetailsViewModel.NavigationData>(
                MaterialDetailsViewModel.NavigationData.AddWithNumber(ContextData.OrderId, ContextData.InstallationId, null)
            );
        }

        /// <summary>
        /// Reloads only after Invalidate. Before reloading, it copies the stored sort field and
        /// order back into the info bar, so the displayed sorting matches what the reload uses. The
        /// flag is cleared only after the reload finishes.
        /// </summary>
        protected override async Task OnReactivateAsync()
        {
            await base.OnReactivateAsync();

            if (!SortOrOptionsChangedFromExternal)
            {
                return;
            }

            var sortingFieldList = GetSortingFields();

            ListInfoBarViewModel.SelectedSortingFieldName = sortingFieldList.FirstOrDefault(field => field.Id == GetSortingFieldId())?.Name;
            ListInfoBarViewModel.SelectedSortingOrder = GetSortingOrder();

            await UpdateItemsAsync(false);

            SortOrOptionsChangedFromExternal = false;
        }

        /// <summary>
        /// The single-item callback fires only for a search started by the search button. The
        /// disable flag is reset after every update, so it suppresses the callback for one update
        /// at most.
        /// </summary>
        protected override async Task OnItemsUpdatedAsync()
        {
            await base.OnItemsUpdatedAsync();

            if (Items.Count == 1 && SearchBarVM.SearchButtonPressed)
            {
                await OnSearchResultedSingleItem();
            }

            SearchResultedSingleItemDisableFirstRun = false;
        }

        /// <summary>
        /// Built on first use and cached in SortingFieldList, so later calls return the same list.
        /// </summary>
        protected override List<SortingField> GetSortingFields()
        {
            return SortingFieldList ?? (SortingFieldList = new List<SortingField>
            {
                new SortingField(SortingFieldId.MaterialSearchList_ArticleNo, SharedStrings.MaterialList_ArticleNo),
                new SortingField(SortingFieldId.MaterialSearchList_ArticleNo2, SharedStrings.MaterialSearch_Article2),
                new SortingField(SortingFieldId.MaterialSearchList_Description, SharedStrings.Description_Text)
            });
        }

        /// <summary>
        /// The package and added-material checks compare exact runtime types, so subclasses of
        /// those view models do not count. isNotEditable is true only for a PackageItemViewModel
        /// whose IsItemEditable is false; any other item gives false.
        /// </summary>
        protected override MenuParameters GetListItemMenuParameters(TViewModel itemViewModel)
        {
            BaseMaterialSearchItemViewModel materialSearchModel = (BaseMaterialSearchItemViewModel)itemViewModel;
            bool favorite = _favoriteManager.IsItemFavorite(materialSearchModel.ArticleNumber, materialSearchModel.FrSupplier);

            bool isItemPackage = itemViewModel.GetType() == typeof(PackageItemViewModel);
            bool isAddedOrderMaterial = itemViewModel.GetType() == typeof(OrderMaterialsViewModel);

            bool isInternalArticle = materialSearchModel.FrSupplier == PricelistSupplierIndicatesPackage;
            bool isNotEditable = (itemViewModel as PackageItemViewModel)?.IsItemEditable == false;

            return new MaterialSearchListItemMenuParameters(MenuId.MaterialSearchListItemContextMenu, favorite, isItemPackage, isAddedOrderMaterial, true, isInternalArticle, isNotEditable);
        }

        /// <summary>
        /// The chosen option is saved to shared preferences before the reload, because
        /// GetCurrentListOptionKey reads it back from there.
        /// </summary>
        protected override async Task OnListOptionsChangedAsync(PickerItem pickerItem)
        {
            SharedPreferences.SetMaterialSearchListOption((MaterialSearchListOption)pickerItem.Key);
            await UpdateItemsAsync(false);
        }

        protected override object GetCurrentListOptionKey()
        {
            return SharedPreferences.GetMaterialSearchListOption();
        }

        /// <summary>
        /// The three base options are always offered. Price is added only when customer prices are
        /// visible, and Category only when material categories exist.
        /// </summary>
        protected override ICollection<PickerItem> GetListOptionsPickerItems()
        {
            var list = new List<PickerItem>
            {
                new PickerItem(MaterialSearchListOption.Article2, SharedStrings.MaterialSearch_Article2),
                new PickerItem(MaterialSearchListOption.Unit, SharedStrings.MaterialSearch_Unit),
                new PickerItem(MaterialSearchListOption.Wholesaler, SharedStrings.MaterialSearch_Wholesaler)
            };

            if (SettingsManager.IsCustomerPriceVisible())
            {
                list.Add(new PickerItem(MaterialSearchListOption.Price, SharedStrings.MaterialSearch_Price));
            }

            if (_materialManager.HasMaterialCategories())
            {
                list.Add(new PickerItem(MaterialSearchListOption.Category, SharedStrings.Common_Category));
            }

            return list;
        }

        /// <summary>
        /// Name of a closed generic type is "MaterialSearchContentViewModelBase`2" whatever the
        /// type arguments are, so every derived list shares this screen id.
        /// </summary>
        protected override string GetScreenId()
        {
            return typeof(MaterialSearchContentViewModelBase<TViewModel, TContext>).Name;
        }

        /// <summary>
        /// Returns the entity field shown as extra content for the chosen list option. Price is
        /// formatted with ToString, using the current culture. Any other option throws
        /// NotSupportedException.
        /// </summary>
        protected string GetMaterialSearchOptionalContent(VMaterialSearchBase entity, MaterialSearchListOption listOption)
        {
            switch (listOption)
            {
                case MaterialSearchListOption.Article2:
                    return entity.VareNummer2;

                case MaterialSearchListOption.Unit:
                    return entity.Enhet;

                case MaterialSearchListOption.Wholesaler:
                    return entity.Navn;

                case MaterialSearchListOption.Price:
                    return entity.Pris.ToString();

                case MaterialSearchListOption.Category:
                    return entity.CategoryName;

                default:
                    throw new NotSupportedException($"ListOptional {listOption}");
            }
        }

        /// <summary>
        /// Items.Single throws unless the list holds exactly one item. OnItemsUpdatedAsync checks
        /// the count before calling this.
        /// </summary>
        protected async Task OnSearchResultedSingleItem()
        {
            if (SearchResultedSingleItem != null && !SearchResultedSingleItemDisableFirstRun)
            {
                await SearchResultedSingleItem(Items.Single());
            }
        }

        /// <summary>
        /// A stack enumerates from its top, so reversing it gives root-first order. Example: push A
        /// and then B, enumeration gives B, A, and the result is A, B. ItemGroups must already be
        /// set, because both counts are read from it.
        /// </summary>
        protected void UpdateOpenedGroups()
        {
            OpenedGroups = ParentGroups.Reverse().ToList();
            GroupsListInfoBarVM.DisplayedItemsCount = ItemGroups.Count;
            GroupsListInfoBarVM.TotalItemsCount = ItemGroups.Count;
            OnPropertyChanged("TreeNavigationMode");
        }

        /// <summary>
        /// A message from any other sender only marks this list stale. When this instance is itself
        /// the sender and is a FavouriteViewModel, it reloads at once so the removed or added
        /// favourite shows up.
        /// </summary>
        private async void HandleFavouriteChangedMessage(object sender, MaterialSearchFavouriteChangedMessage msg)
        {
            if (sender != this)
            {
                Invalidate();
            }

            if (sender == this && sender is FavouriteViewModel)
            {
                await (sender as FavouriteViewModel).UpdateItemsAsync(false);
            }
        }

        /// <summary>
        /// LabelProperty is used only for its PropertyName, which the picker receives as the name
        /// of the member to display. Label itself is a plain property.
        /// </summary>
        private class AddOption
        {
            public static readonly BindableProperty LabelProperty = BindableProperty.Create("Label", typeof(string), typeof(AddOption), string.Empty);
            public string Label { get; set; }
            public int Value { get; set; }
        }
    }
}
