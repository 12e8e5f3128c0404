/*
 * Lists the descriptions that belong to an order or to a quote and routes tap, copy and add
 * actions to the description details page. A nonzero OrderId in the navigation data selects order
 * mode, and each branch builds the matching order or quote parameters. Initialization sets the
 * owner name and the lock flag, runs base initialization and then loads the items. Later changes
 * to the description table refresh only the affected rows, each rebuilt through
 * GetUpdatedModelByKey. Sorting offers two fields, date and text, and each maps to an item
 * property for the list's sorting descriptors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.DescriptionDetails;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Timer;
using NorbeVio.Controls;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Syncfusion.DataSource.Extensions;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.DescriptionList
{
    [MasterViewModel]
    public class DescriptionListViewModel : ListViewModelEx<DescriptionItemViewModel, DescriptionListViewModel.NavigationData>
    {
        /// <summary>
        /// OrderId takes precedence: QuoteId is used only when OrderId is 0.
        /// </summary>
        public class NavigationData
        {
            public int OrderId { get; set; }

            public int QuoteId { get; set; }
        }

        private readonly IDescriptionManager _descriptionManager;
        private readonly IOrderManager _orderManager;
        private readonly IChecklistManager _checklistManager;

        private bool _isOrderLocked;
        /// <summary>
        /// Set up in the constructor for the "Beskrivelse" table, and read in
        /// ProcessDatabaseChanges to find which description ids changed.
        /// </summary>
        private TableChangeCollector _descriptionChanges;

        public DescriptionListViewModel(
            ISharedPreferences sharedPreferences,
            MenuController menuController,
            IDescriptionManager descriptionManager,
            IOrderManager orderManager,
            ISettingsManager settingsManager,
            TimerMenuController timerMenuController,
            IChecklistManager checklistManager) : base(sharedPreferences, menuController, settingsManager)
        {

            _descriptionManager = descriptionManager;
            _orderManager = orderManager;
            _checklistManager = checklistManager;

            _descriptionChanges = SubscribeTableChanges("Beskrivelse");

            NavigationBarVM.Title = LocalizedStrings.SharedStrings.DescriptionList_Title;
            NavigationBarVM.CanGoBack = true;

            NavigationBarVM.ShowTimerButton = true;
            NavigationBarVM.ShowTimerCommand = timerMenuController.GetTimerMenuCommand();
        }

        protected override string ListItemNameSingular => LocalizedStrings.SharedStrings.List_Info_Descriptions_Si;
        protected override string ListItemNamePlural => LocalizedStrings.SharedStrings.List_Info_Descriptions_Pl;

        private ICommand _addNewCommand;
        /// <summary>
        /// Created on first access and then cached, so every binding gets the same command
        /// instance.
        /// </summary>
        public ICommand AddNewCommand => _addNewCommand ?? (_addNewCommand = new CustomCommand(AddNew));

        public bool IsOrderLocked
        {
            get => _isOrderLocked;
            set => SetField(ref _isOrderLocked, value);
        }

        protected override async Task OnInitializeAsync()
        {

            if (Context.OrderId != 0)
            {
                var orderId = Context.OrderId;
                ListInfoBarViewModel.OwnerEntityName = _orderManager.GetFormattedOrderId(orderId);
                // The order counts as locked when the order manager reports it locked or when its
                // checklist still has unfinished mandatory points. For example, an unlocked order
                // with one open mandatory point still shows as locked.
                IsOrderLocked = _orderManager.IsOrderLocked(orderId) || _checklistManager.OrderHasUnfinishedMandatoryPoints(orderId);
            }
            else
            {
                // Quote mode is never locked.
                IsOrderLocked = false;
            }

            // Items load only after base initialization, and after the lock flag and owner name
            // are already set.
            await base.OnInitializeAsync();
            await UpdateItemsAsync(false);

        }

        protected override async Task ProcessDatabaseChanges(List<DatabaseChange> changes)
        {
            var affectedIds = _descriptionChanges.GetAffectedIds();
            // Skips the update when the collector returns null or every entry's id collection is
            // empty. For example, one table key mapped to no ids triggers nothing.
            if (affectedIds != null && affectedIds.Any(x => x.Value.Any()))
            {
                await ProcessDatabaseChangesUpdateIndividualItems(affectedIds, false);
            }
        }

        protected override DescriptionItemViewModel GetUpdatedModelByKey(int key)
        {
            var model = _descriptionManager.GetVDescriptionList(key);
            // Returns null when the manager finds no record for the key.
            return model != null ? new DescriptionItemViewModel(model, this) : null;
        }

        protected override void InvalidatePageMenu()
        {
            // The page menu button is shown no matter the order state or the item count.
            NavigationBarVM.ShowPageMenuButton = true;
        }

        protected override async Task ProcessItemTappedAsync(DescriptionItemViewModel model)
        {
            // Base tap handling runs first. The false flag opens the details page normally, while
            // the copy action passes true.
            await base.ProcessItemTappedAsync(model);

            if (Context.OrderId != 0)
            {
                await Navigation.NavigateToAsync<DescriptionDetailsViewModel, DescriptionDetailsParams>(DescriptionDetailsParams.CreateByOrder(Context.OrderId, model.Id, false));
            }
            else
            {
                await Navigation.NavigateToAsync<DescriptionDetailsViewModel, DescriptionDetailsParams>(DescriptionDetailsParams.CreateByQuote(Context.QuoteId, model.Id, false));
            }
        }

        protected override MenuParameters GetContextMenuParameters()
        {
            // In quote mode the page menu parameters carry an OrderId of 0.
            return new DescriptionItemMenuParameters(MenuId.DescriptionListMenu, Context.OrderId, false);
        }

        protected override Task UpdateItemsImplAsync()
        {
            // The current sorting field and order are read on every load, so a reload follows the
            // user's latest sort choice.
            var descriptions = Context.OrderId != 0 ? _descriptionManager.GetDescriptionsForOrder(Context.OrderId, GetSortingFieldId(), GetSortingOrder()) : 
                _descriptionManager.GetDescriptionsForQuotes(Context.QuoteId, GetSortingFieldId(), GetSortingOrder());

            List<DescriptionItemViewModel> list = new List<DescriptionItemViewModel>();

            foreach (var description in descriptions)
            {
                var itemVm = new DescriptionItemViewModel(description, this);
                list.Add(itemVm);
            }

            // Replaces the whole collection with a new one rather than changing the existing one
            // in place.
            Items = list.ToObservableCollection();

            InvalidatePageMenu();

            return Task.CompletedTask;
        }

        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, DescriptionItemViewModel model)
        {
            await base.ProcessListItemMenuAsync(menuItem, model);
            var modelDescriptionId = model.Id;

            switch (menuItem.MenuId)
            {

                case MenuItemModelId.DescriptionListItemContextCopy:
                    {
                        if (Context.OrderId != 0)
                        {
                            await Navigation.NavigateToAsync<DescriptionDetailsViewModel, DescriptionDetailsParams>(DescriptionDetailsParams.CreateByOrder(Context.OrderId, modelDescriptionId, true));
                        }
                        else
                        {
                            await Navigation.NavigateToAsync<DescriptionDetailsViewModel, DescriptionDetailsParams>(DescriptionDetailsParams.CreateByQuote(Context.QuoteId, modelDescriptionId, true));
                        }
                    }
                    break;

                case MenuItemModelId.DescriptionListItemContextDelete:
                    {
                        // The record is deleted and its row removed only when the user answers
                        // Yes. The manager delete runs before the row leaves the list.
                        if (await Dialog.ShowMessage(LocalizedStrings.SharedStrings.Message_DeleteEntry, null, LocalizedStrings.SharedStrings.Yes, LocalizedStrings.SharedStrings.No, null))
                        {
                            _descriptionManager.Delete(modelDescriptionId);

                            await RemoveItem(model);
                        }
                    }

                    break;
            }
        }

        protected override List<SortingField> GetSortingFields()
        {
            // Built once and stored in SortingFieldList, so later calls return the same list
            // instance.
            SortingFieldList = SortingFieldList ?? new List<SortingField>
            {
                new SortingField(SortingFieldId.DescriptionList_Date, LocalizedStrings.SharedStrings.Description_Date),
                new SortingField(SortingFieldId.DescriptionList_Text, LocalizedStrings.SharedStrings.Description_Text)
            };

            return SortingFieldList;
        }

        protected override List<FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId, SortingOrder direction)
        {
            var result = new List<FieldDescriptor>();

            // Any sorting id other than these two yields an empty descriptor list.
            switch (sortingId)
            {
                case SortingFieldId.DescriptionList_Date:
                    result.Add(new FieldDescriptor(nameof(DescriptionItemViewModel.DateAsDateTime), direction, null));
                    break;

                case SortingFieldId.DescriptionList_Text:
                    result.Add(new FieldDescriptor(nameof(DescriptionItemViewModel.Text), direction, null));
                    break;
            }

            return result;
        }

        protected override MenuParameters GetListItemMenuParameters(DescriptionItemViewModel itemViewModel)
        {
            // Uses the item's own OrdreNummer rather than Context.OrderId, and passes true where
            // the page menu passes false.
            return new DescriptionItemMenuParameters(MenuId.DescriptionListItemContextMenu, itemViewModel.OrdreNummer, true);
        }

        private async Task AddNew()
        {
            if (Context.OrderId != 0)
            {
                // With only the owner id and no description id, the details page is asked for a
                // new entry.
                await Navigation.NavigateToAsync<DescriptionDetailsViewModel, DescriptionDetailsParams>(DescriptionDetailsParams.CreateByOrder(Context.OrderId));
            }
            else
            {
                await Navigation.NavigateToAsync<DescriptionDetailsViewModel, DescriptionDetailsParams>(DescriptionDetailsParams.CreateByQuote(Context.QuoteId));
            }
        }
    }
}
