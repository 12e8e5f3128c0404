/*
 * Lists the entries of one quick list as rows and routes the user to the edit screen to add, copy
 * or edit them. The navigation context's QuicklistId selects which entries the quicklist manager
 * returns, and one row view model is built per entry. Initialization fills the list, titles the
 * navigation bar with the list's name and, if OpenAdder is set, goes straight to the add screen.
 * Deleting asks for confirmation, removes the entry through the manager and sets the
 * quicklist-changed flag. Change notifications for the QuickListItem table are applied row by row
 * on the main thread unless a full reload is running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.ViewModels;
using NorbeVio.Bll.Converters;

namespace NorbeVio.Content.QuickList.QuickListItem
{
    /// <summary>
    /// Row view model for one entry; its display strings are worked out once in the constructor, so
    /// showing a changed entry means building a new row, which is what UpdateItem does.
    /// </summary>
    public class QuicklistitemListViewItemViewModel : BaseListItemViewModel
    {
        private readonly QuicklistitemListViewModel _parent;
        private readonly ISettingsManager _settingsManager;

        public VQuickListItemModel Model { get; }

        public string CostElementName { get; set; }
        public string IncomeCategoryName { get; set; }
        public string QuantityFormatted { get; set; }
        public string EmployeeName { get; set; }
        public string Info { get; set; }

        /// <summary>
        /// Start and stop times are read from the model on each access instead of being stored like
        /// the other display strings.
        /// </summary>
        public string StartTimeFormatted => Model.StartTimeFormatted;
        public string StopTimeFormatted => Model.StopTimeFormatted;
        
        public QuicklistitemListViewItemViewModel(QuicklistitemListViewModel parent, VQuickListItemModel model, ISettingsManager settingsManager) :
            base(parent)
        {
            Model = model;
            _parent = parent;
            _settingsManager = settingsManager;

            // The local VisLonnNr setting is handed to the helper together with the model to build
            // the cost element text.
            CostElementName = QuickListHelper.GetCostElementFormatted(model, _settingsManager.GetSettingsLocal().VisLonnNr);
        
            //these lines already return formatted strings
            var employeeIsCurrentUser = model.FrEmployee == _settingsManager.GetSettings().IdAns;
            // The employee text depends on whether the entry's FrEmployee matches the IdAns from
            // settings, plus the local VisAnsNr setting.
            EmployeeName = QuickListHelper.GetEmployeeFormatted(model, employeeIsCurrentUser, _settingsManager.GetSettingsLocal().VisAnsNr);
            IncomeCategoryName = QuickListHelper.GetIncomeCategoryFormatted(model);

            Info = Model.Info;
            // The quantity text is built from the quantity, unit and hours type, shaped by the
            // HoursMinutesInput setting.
            QuantityFormatted = TextFormatters.FormatHoursAmount(model.Quantity, Model.Unit, Model.HoursType, _settingsManager.GetSettings().HoursMinutesInput);
        }

        /// <summary>
        /// Runs the base tap handling first, then forwards this row to the parent's
        /// ItemTappedCommand when one is set.
        /// </summary>
        protected override async Task ProcessTappedAsync()
        {
            await base.ProcessTappedAsync();

            if (_parent.ItemTappedCommand != null)
            {
                await _parent.ItemTappedCommand.ExecuteAwaitable(this);
            }
        }
    }

    [MasterViewModel]
    public class QuicklistitemListViewModel : ListViewModel<QuicklistitemListViewItemViewModel, QuicklistitemListViewModel.NavigationData>
    {
        private readonly IQuicklistManager _quicklistManager;
        private readonly ISettingsManager _settingsManager;

        /// <summary>
        /// Navigation context: QuicklistId picks the list whose entries are shown and to which new
        /// entries belong; OpenAdder opens the add screen once initialization has finished.
        /// </summary>
        public class NavigationData
        {
            public int QuicklistId { get; set; }
            public bool OpenAdder { get; set; }
        }
        
        public System.Windows.Input.ICommand CreateQuickListItemCommand { get; set; }

        public QuicklistitemListViewModel(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager, IQuicklistManager quicklistManager)
            : base(sharedPreferences, menuController, settingsManager)
        {
            _quicklistManager = quicklistManager;
            _settingsManager = settingsManager;
            CreateQuickListItemCommand = new CustomCommand(CreateQuickListItemCommandHandler);
            // The collector gathers changed ids of the QuickListItem table and is read in
            // ProcessDatabaseChanges.
            _quicklistItemChanges = SubscribeTableChanges(nameof(QuickListItem));
        }

        private async Task CreateQuickListItemCommandHandler()
        {
            // Add mode has no existing entry yet, so the item id is passed as default (0) while
            // the list id ties the new entry to this list.
            await Navigation.NavigateToAsync<QuickListItemEditViewModel, QuickListItemEditViewModel.NavigationData>(
                new QuickListItemEditViewModel.NavigationData(QuickListItemEditViewModel.NavigationData.ViewMode.Add, default, Context.QuicklistId));
        }

        protected override string ListItemNamePlural => Resource.LocalizedStrings.SharedStrings.QuickListItem_Info_Pl;
        protected override string ListItemNameSingular => Resource.LocalizedStrings.SharedStrings.QuickListItem_Info_Si;

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            // The list is filled before the quick list is looked up for the title.
            await UpdateItemsAsync(false);

            var quicklist = _quicklistManager.GetQuicklist(Context.QuicklistId);
            NavigationBarVM.Title = quicklist.Name;
            NavigationBarVM.CanGoBack = true;

            // No sorting fields are offered, so the sorting info is hidden.
            ListInfoBarViewModel.ShowSortingInfo = false;

            // Navigation to the add screen happens only after the list and navigation bar are set
            // up.
            if (Context.OpenAdder)
            {
                await CreateQuickListItemCommandHandler();
            }
        }

        protected override Task UpdateItemsImplAsync()
        {
            // Rebuilds the whole collection from the manager and sets the total count from it; the
            // work is synchronous, so a completed task is returned.
            var items = _quicklistManager.GetQuickListItemModels(Context.QuicklistId);

            Items = new System.Collections.ObjectModel.ObservableCollection<QuicklistitemListViewItemViewModel>(
                items.Select(x => new QuicklistitemListViewItemViewModel(this, x, SettingsManager))
            );
            ListInfoBarViewModel.TotalItemsCount = Items.Count;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Both sorting methods return empty lists, so ForceUpdateSortings in AddItem receives no
        /// descriptors.
        /// </summary>
        protected override List<SortingField> GetSortingFields()
        {
            return new List<SortingField>();
        }

        protected override List<Controls.FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId, SortingOrder direction)
        {
            return new List<Controls.FieldDescriptor>
            {
            };
        }

        protected override MenuParameters GetListItemMenuParameters(QuicklistitemListViewItemViewModel itemViewModel)
        {
            // Every row gets the same context menu, whatever the row.
            return new MenuParameters(MenuId.QuickListItemContextMenu, true);
        }

        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, QuicklistitemListViewItemViewModel model)
        {
            await base.ProcessListItemMenuAsync(menuItem, model);

            switch (menuItem.MenuId)
            {
                case MenuItemModelId.QuickListItemCopy:
                    // Copy mode passes the source entry's id and the current list id to the edit
                    // screen.
                    await Navigation.NavigateToAsync<QuickListItemEditViewModel, QuickListItemEditViewModel.NavigationData>(
                        new QuickListItemEditViewModel.NavigationData(QuickListItemEditViewModel.NavigationData.ViewMode.Copy, model.Model.QuickListItemId, Context.QuicklistId));
                    break;
                case MenuItemModelId.QuickListItemDelete:
                    // Deletion happens only when the user confirms; Items itself is not changed in
                    // this branch.
                    if (await Dialog.ShowMessage(Resource.LocalizedStrings.SharedStrings.Message_DeleteEntry, null, Resource.LocalizedStrings.SharedStrings.Common_OK, Resource.LocalizedStrings.SharedStrings.Common_Cancel))
                    {
                        _quicklistManager.DeleteQuickListItem(model.Model.QuickListItemId);
                        SettingsManager.SetQuicklistChangedFlag();
                    }
                    break;
            }
        }

        protected override async Task ProcessItemTappedAsync(QuicklistitemListViewItemViewModel obj)
        {
            await base.ProcessItemTappedAsync(obj);
            await Navigation.NavigateToAsync<QuickListItemEditViewModel, QuickListItemEditViewModel.NavigationData>(
                new QuickListItemEditViewModel.NavigationData(QuickListItemEditViewModel.NavigationData.ViewMode.Edit, obj.Model.QuickListItemId, Context.QuicklistId));
        }

        private readonly Core.Messaging.TableChangeCollector _quicklistItemChanges;

        protected override Task ProcessDatabaseChanges(List<Core.Messaging.DatabaseChange> changes)
        {
            // While a full reload is running, the change set is not applied here.
            if (!UpdatingItemsInProgress)
            {
                ThreadHelper.BeginInvokeOnMainThread(
                    () =>
                    {
                        // Changes are applied in this order: deletions, then updates, then
                        // creations, each on the main thread.
                        _quicklistItemChanges.GetDeletedIds().ForEach(DeleteItem);
                        _quicklistItemChanges.GetUpdatedIds().ForEach(UpdateItem);
                        _quicklistItemChanges.GetCreatedIds().ForEach(AddItem);
                    }
                );
            }

            return Task.CompletedTask;
        }

        private void AddItem(int id)
        {
            // An id whose model can no longer be read is ignored.
            var newModel = _quicklistManager.GetQuickListItemModel(id);
            if (newModel == null)
            {
                return;
            }

            var newChild = new QuicklistitemListViewItemViewModel(this, newModel, _settingsManager);
            Items.Add(newChild);
            // After the new row is appended, sortings are refreshed, the row is selected and made
            // visible, and the shown count rises by one.
            ListViewItemUpdater.ForceUpdateSortings(GetSortingFieldDescriptors(GetSortingFieldId(), ListInfoBarViewModel.SelectedSortingOrder));
            SelectedItem = newChild;
            ListViewItemUpdater.ForceUpdateItemVisibility(newChild);
            UpdateItemsCountWithIncrement(1);
        }

        private void UpdateItem(int id)
        {
            // Only ids already shown are updated; an unknown id is ignored rather than added.
            var existingChild = Items.FirstOrDefault(m => m.Model.QuickListItemId == id);
            if (existingChild == null)
            {
                return;
            }

            var newModel = _quicklistManager.GetQuickListItemModel(id);
            if (newModel == null)
            {
                return;
            }

            var updatedChild = new QuicklistitemListViewItemViewModel(this, newModel, _settingsManager);
            // The old row is replaced at the same index so the entry keeps its place in the list.
            Items[Items.IndexOf(existingChild)] = updatedChild;
            SelectedItem = updatedChild;
            ListViewItemUpdater.RefreshListViewItem(updatedChild);
        }

        /// <summary>
        /// Looks up the row by entry id; the overload below does nothing when no row matches.
        /// </summary>
        private void DeleteItem(int id)
        {
            var existingChild = Items.FirstOrDefault(m => m.Model.QuickListItemId == id);
            DeleteItem(existingChild);
        }

        private void DeleteItem(QuicklistitemListViewItemViewModel existing)
        {
            if (existing == null)
            {
                return;
            }

            // RemoveItem from the base list view model takes the row out of Items.
            RemoveItem(existing);
        }
    }
}
