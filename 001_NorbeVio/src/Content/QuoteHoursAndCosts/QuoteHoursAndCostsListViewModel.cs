/*
 * Shows the hours-and-costs entries of one quote as a list and keeps it in step with changes to
 * the QuoteOrderHoursAndCosts table by rebuilding only the affected items. Each refresh first
 * reads the quote order to find out whether it is locked by approval. The result is stored in
 * IsAddVisible and passed into every item view model, and it also decides whether a tapped entry
 * opens for editing or for viewing. An info bar child view model gets the quote id and a callback
 * that re-runs the refresh after a short sync. Add, copy and delete go through navigation to the
 * edit screen or through a confirmation dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.QuoteHoursEdit;
using NorbeVio.Content.QuoteHoursAndCosts.InfoBar;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Sync;

namespace NorbeVio.Content.QuoteHoursAndCosts
{
    [MasterViewModel]
    public class QuoteHoursAndCostsListViewModel : ListViewModelEx<QuoteHoursAndCostsItemViewModel, QuoteHoursAndCostsListViewModel.NavigationData>
    {
        #region Members
        /// <summary>
        /// JsonIgnore keeps these service references out of any Newtonsoft.Json serialization of
        /// this view model.
        /// </summary>
        [JsonIgnore]
        private readonly IQuoteOrderManager _quoteOrderManager;

        [JsonIgnore]
        private readonly IQuoteOrderHoursAndCostsManager _hoursAndCostsManager;

        [JsonIgnore]
        private readonly ISalaryCodeManager _salaryCodeManager;

        [JsonIgnore]
        private readonly IIncomeCategoryManager _incomeCategoryManager;

        /// <summary>
        /// Gathers the ids of changed rows in the QuoteOrderHoursAndCosts table, and
        /// ProcessDatabaseChanges reads its affected ids.
        /// </summary>
        private readonly TableChangeCollector _quoteChanges;

        /// <summary>
        /// True when the quote is not locked by approval. It is set in OnRefresh before the items
        /// are built, so each item receives the current value.
        /// </summary>
        private bool _isAddVisible;

        private QuoteHoursAndCostsInfoBarViewModel _quoteInfoBarViewModel;

        #endregion

        #region Constructors and destructor

        public QuoteHoursAndCostsListViewModel(
            ISharedPreferences sharedPreferences,
            MenuController menuController,
            ISettingsManager settingsManager,
            IQuoteOrderHoursAndCostsManager hoursAndCostsManager,
            IQuoteManager quoteManager,
            IQuoteOrderManager quoteOrderManager,
            SyncManager syncManager,
            ISalaryCodeManager salaryCodeManager,
            IIncomeCategoryManager incomeCategoryManager)
            : base(sharedPreferences, menuController, settingsManager)
        {
            _hoursAndCostsManager = hoursAndCostsManager;
            _salaryCodeManager = salaryCodeManager;
            _incomeCategoryManager = incomeCategoryManager;
            _quoteOrderManager = quoteOrderManager;

            // The collector is created in the constructor, so changes to this table are tracked
            // for the whole life of the view model.
            _quoteChanges = SubscribeTableChanges("QuoteOrderHoursAndCosts");

            NavigationBarVM.Title = SharedStrings.Common_HoursAndCosts;
            NavigationBarVM.CanGoBack = true;
            // The page menu button stays hidden until InvalidatePageMenu runs at the end of
            // OnInitializeAsync.
            NavigationBarVM.ShowPageMenuButton = false;
            NavigationBarVM.ShowTimerButton = false;

            // The info bar is created here but only initialized in OnInitializeAsync, once Context
            // and its QuoteId are available.
            QuoteInfoBarViewModel = new QuoteHoursAndCostsInfoBarViewModel(quoteManager, syncManager);

            AddCommand = new CustomCommand(async () => await ExecuteAddCommand());
        }

        #endregion

        #region Overrides of Refreshable

        /// <summary>
        /// Ids come from the table collector. A null dictionary ends processing, and individual
        /// item updates run only when at least one entry holds an id, which avoids work for events
        /// that touched no rows.
        /// </summary>
        protected override async Task ProcessDatabaseChanges(List<DatabaseChange> changes)
        {
            var quoteChangeDictionary = _quoteChanges.GetAffectedIds();

            if (quoteChangeDictionary == null)
            {
                return;
            }

            // Process changes
            if (quoteChangeDictionary.Any(x => x.Value.Any()))
            {
                await ProcessDatabaseChangesUpdateIndividualItems(quoteChangeDictionary);
            }
        }

        /// <summary>
        /// Rebuilds one item from the stored record. It passes the current IsAddVisible, so a
        /// refreshed item follows the lock state read at the last refresh.
        /// </summary>
        protected override QuoteHoursAndCostsItemViewModel GetUpdatedModelByKey(int key)
        {
            var objectModel = _hoursAndCostsManager.GetQuoteOrderHoursAndCostsById(key);

            return new QuoteHoursAndCostsItemViewModel(this, objectModel, _salaryCodeManager, _incomeCategoryManager,
                SettingsManager, IsAddVisible);
        }

        #endregion

        #region Model properties

        /// <summary>
        /// Set by ProcessListItemMenuAsync before the delete dialog opens, because
        /// DeleteQuoteCallback only receives the dialog result and reads the model from here.
        /// </summary>
        public QuoteHoursAndCostsItemViewModel SelectedViewModel { get; set; }

        public bool IsAddVisible
        {
            get => _isAddVisible;
            set => SetField(ref _isAddVisible, value);
        }

        public ICommand AddCommand { get; }

        public QuoteHoursAndCostsInfoBarViewModel QuoteInfoBarViewModel
        {
            get => _quoteInfoBarViewModel;
            set => SetField(ref _quoteInfoBarViewModel, value);
        }

        private async Task ExecuteAddCommand()
        {
            await Navigation.NavigateToAsync<QuoteHoursEditViewModel, QuoteHoursEditViewModel.NavigationData>(
                QuoteHoursEditViewModel.NavigationData.Add(Context.QuoteId));
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Called when view model is initializing asynchronously
        /// </summary>
        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            await OnRefresh();

            // RefreshAfterShortSync lets the info bar re-read the lock state and reload the items
            // after it finishes a short sync.
            await InitializeChildAsync<QuoteHoursAndCostsInfoBarViewModel, QuoteHoursAndCostsInfoBarViewModel.NavigationData>(QuoteInfoBarViewModel,
                    new QuoteHoursAndCostsInfoBarViewModel.NavigationData(Context.QuoteId, RefreshAfterShortSync));

            // The page menu is shown only after the items and the info bar have been initialized.
            InvalidatePageMenu();
        }

        protected override void InvalidatePageMenu()
        {
            NavigationBarVM.ShowPageMenuButton = true;
        }

        private async Task OnRefresh()
        {
            var quoteOrder = _quoteOrderManager.GetQuoteOrder(Context.QuoteId);
            // This must run before UpdateItemsAsync, since UpdateItemsImplAsync passes
            // IsAddVisible to every item. For example, a quote locked by approval gives false, so
            // items are built read-only and taps open View mode.
            IsAddVisible = !quoteOrder.AmountLimitExceededStatus.IsQuoteLockedByApproval();

            await UpdateItemsAsync(true);
        }

        private async Task RefreshAfterShortSync()
        {
            await OnRefresh();
        }

        /// <summary>
        /// Reloads all entries of the quote using the active sorting and replaces Items with a new
        /// collection rather than editing it in place.
        /// </summary>
        protected override Task UpdateItemsImplAsync()
        {
            // get items
            var items = _hoursAndCostsManager.GetQuoteHoursAndCostsByQuoteId(Context.QuoteId, GetSortingInfo(), null).Select(model => new QuoteHoursAndCostsItemViewModel(this, model, _salaryCodeManager, _incomeCategoryManager,
                SettingsManager, IsAddVisible)).ToList();

            // update observable collection
            Items = new ObservableCollection<QuoteHoursAndCostsItemViewModel>(items);

            return Task.FromResult(false);
        }

        #endregion

        #region Sorting

        /// <summary>
        /// Offers exactly one sort field. If any income categories exist, the list sorts by income
        /// category; otherwise it sorts by cost element. With no categories defined, only the cost
        /// element choice appears.
        /// </summary>
        protected override List<SortingField> GetSortingFields()
        {
            // The field list is rebuilt on each call, so it picks up income categories created
            // since the last call.
            SortingFieldList = new List<SortingField>();

            var isIncomeCategoryExists = _incomeCategoryManager.IncomeCategoriesExist();

            SortingFieldList.Add(isIncomeCategoryExists
                ? new SortingField(SortingFieldId.QuoteHoursAndCostList_IncomeCategory,
                    SharedStrings.QuoteHoursAndCosts_IncomeCategory)
                : new SortingField(SortingFieldId.QuoteHoursAndCostList_CostElement,
                    SharedStrings.QuoteHoursAndCosts_CostElement));

            return SortingFieldList;
        }

        /// <summary>
        /// Maps the chosen sort id to the model property to order by: IncomeCategoryId or
        /// SalaryCodeId. Any other id yields an empty descriptor list.
        /// </summary>
        protected override List<FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId,
            SortingOrder direction)
        {
            var fieldDescriptors = new List<FieldDescriptor>();

            switch (sortingId)
            {
                case SortingFieldId.QuoteHoursAndCostList_IncomeCategory:
                    fieldDescriptors.Add(new FieldDescriptor(nameof(QuoteOrderHoursAndCostsModel.IncomeCategoryId), direction));
                    break;
                case SortingFieldId.QuoteHoursAndCostList_CostElement:
                    fieldDescriptors.Add(new FieldDescriptor(nameof(QuoteOrderHoursAndCostsModel.SalaryCodeId), direction));
                    break;
            }

            return fieldDescriptors;
        }

        #endregion

        #region Context Menu

        protected override MenuParameters GetContextMenuParameters()
        {
            return new MenuParameters(MenuId.QuoteHoursAndCostsListMenu, true);
        }

        #endregion

        #region Action overrides

        /// <summary>
        /// The base handling runs first. Then the lock state chosen at the last refresh picks the
        /// edit screen's mode.
        /// </summary>
        protected override async Task ProcessItemTappedAsync(QuoteHoursAndCostsItemViewModel selectedViewModel)
        {
            await base.ProcessItemTappedAsync(selectedViewModel);

            QuoteHoursEditViewModel.NavigationData navigationData;
            // An unlocked quote opens the entry for editing, and a locked one opens it read-only.
            // Both modes pass the entry id and its quote order id.
            if (IsAddVisible)
            {
                navigationData = QuoteHoursEditViewModel.NavigationData.Edit(selectedViewModel.Model.Id, selectedViewModel.Model.QuoteOrderId);
            }
            else
            {
                navigationData = QuoteHoursEditViewModel.NavigationData.View(selectedViewModel.Model.Id, selectedViewModel.Model.QuoteOrderId);
            }

            await Navigation.NavigateToAsync<QuoteHoursEditViewModel, QuoteHoursEditViewModel.NavigationData>(navigationData);
        }

        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem,
            QuoteHoursAndCostsItemViewModel model)
        {
            // Stored before the switch so the delete confirmation callback can reach the item
            // after the dialog closes.
            SelectedViewModel = model;

            switch (menuItem.MenuId)
            {
                case MenuItemModelId.QuoteHoursAndCostsListItemCopy:
                    // Copy opens the edit screen seeded from the chosen entry. Its id and quote
                    // order id are passed along.
                    await Navigation.NavigateToAsync<QuoteHoursEditViewModel, QuoteHoursEditViewModel.NavigationData>(
                        QuoteHoursEditViewModel.NavigationData.Copy(model.Model.Id, model.Model.QuoteOrderId));
                    break;

                case MenuItemModelId.QuoteHoursAndCostsListItemDelete:
                    // No title is given. The callback receives true when OK is chosen.
                    await Dialog.ShowMessage(
                        SharedStrings.QuoteHoursAndCosts_DeleteQuestion,
                        null,
                        SharedStrings.Common_OK,
                        SharedStrings.Common_Cancel,
                        DeleteQuoteCallback);
                    break;
                default:
                    // Menu items not handled here fall through to the base list behaviour.
                    await base.ProcessListItemMenuAsync(menuItem, model);
                    break;
            }
        }

        /// <summary>
        /// Deletes the stored model only when the dialog returned true; on Cancel nothing changes.
        /// </summary>
        private Task DeleteQuoteCallback(bool result)
        {
            if (result)
            {
                _hoursAndCostsManager.DeleteQuoteHoursAndCost(SelectedViewModel.Model);
            }

            return Task.CompletedTask;
        }

        #endregion

        #region Overrides of ViewModelBase

        public override async Task ReactivateAsync()
        {
            await base.ReactivateAsync();
            // The info bar is invalidated on reactivation so it reflects changes made on the
            // screen the user came back from.
            QuoteInfoBarViewModel.Invalidate();
        }
        #endregion

        protected override string ListItemNamePlural => SharedStrings.HoursAndCosts_Info_Entry_Pl;
        protected override string ListItemNameSingular => SharedStrings.HoursAndCosts_Info_Entry_Si;
        /// <summary>
        /// Every item gets the same context menu, whatever its lock state.
        /// </summary>
        protected override MenuParameters GetListItemMenuParameters(QuoteHoursAndCostsItemViewModel itemViewModel)
        {
            return new MenuParameters(MenuId.QuoteHoursAndCostsListItemContextMenu, true);
        }

        #region Navigation

        /// <summary>
        /// Carries the id of the quote whose entries are listed. It is read back through
        /// Context.QuoteId for loading, adding and the info bar.
        /// </summary>
        public class NavigationData
        {
            public int QuoteId { get; }

            public NavigationData(int quoteId)
            {
                QuoteId = quoteId;
            }
        }

        #endregion
    }
}
