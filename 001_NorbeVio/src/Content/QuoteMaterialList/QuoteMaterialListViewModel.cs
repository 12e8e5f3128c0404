/*
 * Shows the materials attached to one quote as a sortable list, whose items are built from rows
 * that the quote order material manager returns. On initialization it copies the amount-limit and
 * lock flags from the navigation context, loads every item, and then initializes the info bar
 * child with a callback that reloads the list. A subscription to the QuoteOrderMaterial table lets
 * database changes refresh only the affected items and invalidate the info bar. Tapping an item,
 * the add command and the copy menu entry navigate to the details or search pages with the quote
 * id, while delete asks for confirmation before calling the manager.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.MaterialSearch;
using NorbeVio.Content.QuoteHoursAndCosts.InfoBar;
using NorbeVio.Content.QuoteMaterialDetails;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Timer;
using NorbeVio.Controls;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Sync;
using Newtonsoft.Json;

namespace NorbeVio.Content.QuoteMaterialList
{
    [MasterViewModel]
    public class QuoteMaterialListViewModel : ListViewModelEx<QuoteMaterialListItemViewModel, QuoteMaterialListViewModel
        .NavigationData>
    {
        [JsonIgnore] private readonly IQuoteOrderMaterialManager _quoteOrderMaterialManager;
        /// <summary>
        /// Copied from Context on initialization. Items are built with its negation, so an exceeded
        /// limit passes false to every item.
        /// </summary>
        private bool _quoteExceedAmountLimit;
        private QuoteHoursAndCostsInfoBarViewModel _quoteInfoBarViewModel;
        private bool _isAddButtonVisible;

        public QuoteHoursAndCostsInfoBarViewModel QuoteInfoBarViewModel
        {
            get => _quoteInfoBarViewModel;
            set => SetField(ref _quoteInfoBarViewModel, value);
        }
        public ICommand AddNewCommand { get; set; }

        public bool IsAddButtonVisible
        {
            get => _isAddButtonVisible;
            set => SetField(ref _isAddButtonVisible, value);
        }

        /// <summary>
        /// Created in the constructor for the QuoteOrderMaterial table and read in
        /// ProcessDatabaseChanges to find which rows changed.
        /// </summary>
        private TableChangeCollector _quoteChanges;

        public QuoteMaterialListViewModel(ISharedPreferences sharedPreferences, MenuController menuController,
            ISettingsManager settingsManager, TimerMenuController timerMenuController,
            IQuoteOrderMaterialManager quoteOrderMaterialManager, IQuoteManager quoteManager, SyncManager syncManager)
            : base(sharedPreferences, menuController, settingsManager)
        {
            _quoteOrderMaterialManager = quoteOrderMaterialManager;
            NavigationBarVM.ShowTimerButton = true;
            NavigationBarVM.CanGoBack = true;
            NavigationBarVM.ShowTimerCommand = timerMenuController.GetTimerMenuCommand();
            NavigationBarVM.Title = SharedStrings.Material;
            _quoteChanges = SubscribeTableChanges("QuoteOrderMaterial");
            QuoteInfoBarViewModel = new QuoteHoursAndCostsInfoBarViewModel(quoteManager, syncManager);
            AddNewCommand = new CustomCommand(AddNewCommandHandler);
        }

        /// <summary>
        /// Opens material search in add-to-quote mode for the current quote. Nothing is reloaded in
        /// this handler itself.
        /// </summary>
        private async Task AddNewCommandHandler()
        {
            await Navigation.NavigateToAsync<MaterialSearchViewModel, MaterialSearchViewModel.NavigationData>(
                MaterialSearchViewModel.NavigationData.AddToQuote(Context.QuoteId));
        }

        protected override async Task OnInitializeAsync()
        {
            // Both flags are read before base initialization and the first load, because
            // UpdateItemsImplAsync and GetUpdatedModelByKey use _quoteExceedAmountLimit when they
            // build items.
            _quoteExceedAmountLimit = Context.QuoteExceedAmountLimit;
            // A locked quote hides the add button. ProcessItemTappedAsync also reads this property
            // to choose between the view and edit pages.
            IsAddButtonVisible = !Context.IsQuoteLocked;
            await base.OnInitializeAsync();
            await UpdateItemsAsync(true);
            
            // The info bar receives the quote id and a callback that reloads the list with
            // argument false, so it can trigger a refresh of these items.
            await InitializeChildAsync<QuoteHoursAndCostsInfoBarViewModel,
                QuoteHoursAndCostsInfoBarViewModel.NavigationData>(QuoteInfoBarViewModel,
                new QuoteHoursAndCostsInfoBarViewModel.NavigationData(Context.QuoteId,
                    () => UpdateItemsAsync(false)));
            InvalidatePageMenu();
        }
        
        protected override async Task ProcessDatabaseChanges(List<DatabaseChange> changes)
        {
            // The update runs only when at least one entry of the affected-id result holds ids. A
            // null result, or entries whose collections are all empty, leave both the list and the
            // info bar unchanged.
            var quoteChangedIds = _quoteChanges.GetAffectedIds();
            if (quoteChangedIds != null)
            {
                if (quoteChangedIds.Any(x => x.Value.Any()))
                {
                    //something changed in table -> update items

                    await ProcessDatabaseChangesUpdateIndividualItems(quoteChangedIds,
                        false);
                    // Invalidated only on this path, after the individual items have been
                    // refreshed.
                    QuoteInfoBarViewModel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Rebuilds a single item from the manager by its key when the base class refreshes
        /// individual items. It uses the same enabled flag as the full load, so refreshed items
        /// match the rest of the list.
        /// </summary>
        protected override QuoteMaterialListItemViewModel GetUpdatedModelByKey(int key)
        {
            return new QuoteMaterialListItemViewModel(
                _quoteOrderMaterialManager.GetQuoteMaterial(key),
                this, !_quoteExceedAmountLimit);
        }

        protected override void InvalidatePageMenu()
        {
            // The page menu button is shown whatever the lock state is.
            NavigationBarVM.ShowPageMenuButton = true;
        }
        
        protected override List<FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId,
            SortingOrder direction)
        {
            var descriptors = new List<FieldDescriptor>();

            // Only Description and ArticleNumber produce a descriptor, and any other sorting id
            // returns an empty list. Field names come from nameof, so renaming an item property
            // keeps these names in step.
            switch (sortingId)
            {
                case SortingFieldId.Description:
                    descriptors.Add(new FieldDescriptor($"{nameof(QuoteMaterialListItemViewModel.DescriptionText)}",
                        direction));
                    break;
                case SortingFieldId.ArticleNumber:
                    descriptors.Add(new FieldDescriptor($"{nameof(QuoteMaterialListItemViewModel.ArticleNumber)}",
                        direction));
                    break;
            }

            return descriptors;
        }
        protected override Task UpdateItemsImplAsync()
        {
            // Replaces Items with a new collection instead of editing it, then reports its count.
            // For example, three rows from the manager give three items and a displayed count of
            // 3.
            var sourceList = _quoteOrderMaterialManager.GetQuoteMaterialsList(Context.QuoteId);

            Items = new ObservableCollection<QuoteMaterialListItemViewModel>(
                sourceList.Select(m => new QuoteMaterialListItemViewModel(m, this, !_quoteExceedAmountLimit)));

            UpdateDisplayedItemsCount(Items.Count);

            return Task.CompletedTask;
        }

        protected override async Task ProcessItemTappedAsync(QuoteMaterialListItemViewModel obj)
        {
            await base.ProcessItemTappedAsync(obj);
            QuoteMaterialDetailsViewModel.NavigationData data = null;

            // The quote is editable exactly when the add button is visible, that is, when the
            // quote is not locked; otherwise the details page opens read-only.
            if (IsAddButtonVisible)
            {
                data = QuoteMaterialDetailsViewModel.NavigationData.Edit(Context.QuoteId, obj.Id);
            }
            else
            {
                data = QuoteMaterialDetailsViewModel.NavigationData.View(Context.QuoteId, obj.Id);
            }

            await Navigation.NavigateToAsync<QuoteMaterialDetailsViewModel, QuoteMaterialDetailsViewModel.NavigationData>(data);
        }

        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem,
            QuoteMaterialListItemViewModel model)
        {
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.QuoteMaterialsListItemCopy:
                    // Copy opens the details page seeded from the chosen material, under the same
                    // quote.
                    QuoteMaterialDetailsViewModel.NavigationData data =
                        QuoteMaterialDetailsViewModel.NavigationData.Copy(Context.QuoteId, model.Id);
                    await Navigation.NavigateToAsync<QuoteMaterialDetailsViewModel, QuoteMaterialDetailsViewModel.NavigationData>(data);
                    break;
                case MenuItemModelId.QuoteMaterialsListItemDelete:
                    // The manager deletes the material only when the dialog returns true, which
                    // happens on OK; Cancel leaves the data untouched.
                    var result = await Dialog.ShowMessage(SharedStrings.Message_DeleteEntry, null,
                        SharedStrings.Common_OK, SharedStrings.Common_Cancel);
                    if (result)
                    {
                        _quoteOrderMaterialManager.DeleteMaterial(model.Id, Context.QuoteId);
                    }

                    break;
                default:
                    // Menu ids not handled here fall through to the base list behaviour.
                    await base.ProcessListItemMenuAsync(menuItem, model);
                    break;
            }
        }

        protected override string ListItemNamePlural => SharedStrings.MaterialList_Info_Entry_Pl;
        protected override string ListItemNameSingular => SharedStrings.MaterialList_Info_Entry_Pl;
        
        protected override List<SortingField> GetSortingFields()
        {
            // The ??= assignment caches the list in SortingFieldList, so later calls return the
            // same instance, with ArticleNumber listed first.
            return SortingFieldList ??= new List<SortingField>
            {
                new SortingField(SortingFieldId.ArticleNumber, SharedStrings.MaterialList_ArticleNo),
                new SortingField(SortingFieldId.Description, SharedStrings.MaterialList_Description)
            };
        }

        protected override MenuParameters GetContextMenuParameters()
        {
            return new MenuParameters(MenuId.QuoteMaterialsListMenu, true);
        }

        protected override MenuParameters GetListItemMenuParameters(QuoteMaterialListItemViewModel itemViewModel)
        {
            // The item passed in is not used, so every item gets the same context menu.
            return new MenuParameters(MenuId.QuoteMaterialsListItemContextMenu, true);
        }
        
                
        public class NavigationData
	    {
	        public int QuoteId { get; }
	        public bool QuoteExceedAmountLimit { get; }
	        public bool IsQuoteLocked { get; }
 	        /// <summary>
 	        /// Any nonzero amount-limit status counts as exceeded; for example, 0 gives false and
 	        /// any other value gives true. The lock state is decided separately by
 	        /// IsQuoteLockedByApproval.
 	        /// </summary>
 	        public NavigationData(int quoteId, QuoteOrderAmountLimitExceededStatus quoteExceedAmountLimit)
            {
                QuoteId = quoteId;
                QuoteExceedAmountLimit = ((int) quoteExceedAmountLimit) != 0;
                IsQuoteLocked = quoteExceedAmountLimit.IsQuoteLockedByApproval();
            }
       }
    }
}
