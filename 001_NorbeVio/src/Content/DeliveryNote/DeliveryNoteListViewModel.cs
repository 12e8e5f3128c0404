/*
 * Shows the delivery notes available on one supplier's remote connection and starts the delivery
 * note wizard for the note the user taps. The supplier comes from the navigation context, and its
 * ConnectionInfoId is used both to list the notes and to fetch a full note. The list is reloaded
 * without waiting, both when the page is presented and when it is reactivated.
 * UpdateItemsImplAsync rebuilds Items from the fetched notes and applies the search filter. A tap
 * goes through LoadDeliveryNote, which fetches the note, rejects it with a message or classifies
 * it by order or store, and only then hands it to the wizard.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Services.SupplierRemote;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Controls.Form.ItemPicker.Comparers;
using NorbeVio.Content.ExceptionHandling;
using NorbeVio.Content.PurchaseOrderSend;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Shared.SearchBar;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using NorbeVio.Wizards.DeliveryNoteWizard;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NorbeVio.Content.DeliveryNote
{
    public class DeliveryNoteListViewModel : ListViewModel<DeliveryNoteListItemViewModel, DeliveryNoteListViewModel.NavigationData>
    {
        private readonly IDeliveryNoteManager _deliveryNoteManager;
        private readonly SupplierClientFactory _supplierClientFactory;
        private readonly IOrderManager _orderManager;
        private readonly ISettingsManager _settingsManager;
        private readonly IMaterialManager _materialManager;

        /// <summary>
        /// Navigation payload; its Supplier becomes Context.Supplier, whose ConnectionInfoId
        /// selects the remote connection for every fetch on this page.
        /// </summary>
        public class NavigationData
        {
            public SupplierItemModel Supplier { get; set; }

            public NavigationData(SupplierItemModel supplier)
            {
                Supplier = supplier;
            }
        }

        public override SearchBarViewModelBase SearchBarVM { get; }

        public DeliveryNoteListViewModel(
            ISharedPreferences sharedPreferences,
            MenuController menuController,
            ISettingsManager settingsManager,
            IDeliveryNoteManager deliveryNoteManager,
            SupplierClientFactory supplierClientFactory,
            IOrderManager orderManager,
            IMaterialManager materialManager)
            : base(sharedPreferences, menuController, settingsManager)
        {
            _settingsManager = settingsManager;
            _deliveryNoteManager = deliveryNoteManager;
            _supplierClientFactory = supplierClientFactory;
            _orderManager = orderManager;
            _materialManager = materialManager;

            NavigationBarVM.Title = SharedStrings.DeliveryNoteWizardSelectDelivery_Title;
            NavigationBarVM.ShowSearchButton = true;

            // The search bar is created here as a SimpleTextSearchBarViewModel, which lets
            // UpdateItemsImplAsync cast SearchBarVM back to that type to read the text.
            SearchBarVM = new SimpleTextSearchBarViewModel
            {
                SearchTextType = SearchBarViewModelBase.SearchTypeEnum.ExecuteSearch
            };
        }

        protected override async Task OnInitializeAsync()
        {
            // The back button follows the navigation stack and is set before base initialization
            // runs.
            NavigationBarVM.CanGoBack = Navigation.CanNavigateBack;
            await base.OnInitializeAsync();
            InvalidatePageMenu();
        }

        protected override Task OnInitializeAsyncPagePresented()
        {
            // The reload is not awaited, so page presentation finishes at once while the notes
            // load in the background.
            ThreadHelper.FireAndForget(() => UpdateItemsAsync(false));
            return Task.FromResult(false);
        }

        protected override void InvalidatePageMenu()
        {
            NavigationBarVM.ShowPageMenuButton = true;
        }

        protected override async Task UpdateItemsImplAsync()
        {
            var deliveryNotes = new List<DeliveryNoteRef>();
            try
            {
                IsBusy = true;

                // A failure here skips the empty-list toast below and goes straight to the error
                // dialog.
                var remoteActivities = await _deliveryNoteManager.GetDeliveryNotes(Context.Supplier.ConnectionInfoId);

                deliveryNotes.AddRange(remoteActivities);

                IsBusy = false;

                if (deliveryNotes.Count == 0)
                {
                    await Dialog.ShowToast(SharedStrings.DeliveryNoteWizardSelectDelivery_NoConfirmation);
                }
            }
            catch (Exception exception)
            {
                // Details text is filled only for SupplierClientException; any other exception
                // shows the error with empty details.
                string exceptionDetailsText = string.Empty;
                if (exception is SupplierClientException exc)
                    exceptionDetailsText = ErrorMessageProvider.GetErrorDetailsText(exc);

                // After a failure the page shows an empty list.
                deliveryNotes = new List<DeliveryNoteRef>();

                IsBusy = false;
                await Dialog.ShowErrorMessage<ErrorDialogViewModel>(new ErrorMessage(SharedStrings.DeliveryNote_GetDeliveryNotesError, exceptionDetailsText, true), PopupStyles.AutoModal());
            }

            var searchText = ((SimpleTextSearchBarViewModel)SearchBarVM).SearchText;

            // The filter applies only while search is active and the text is non-empty. Both sides
            // are lowercased, so "ab" matches a note named "DN-AB12".
            if (NavigationBarVM.SearchActivated && !string.IsNullOrEmpty(searchText))
            {
                searchText = searchText.ToLowerInvariant();
                deliveryNotes = deliveryNotes.Where(x =>
                {
                    return x.Name.ToLowerInvariant().Contains(searchText);
                }).ToList();
            }

            Items = new System.Collections.ObjectModel.ObservableCollection<DeliveryNoteListItemViewModel>(deliveryNotes.Select(x =>
            {
                return new DeliveryNoteListItemViewModel(this, x);
            }));

            // The selection is cleared because the previously selected item object no longer
            // belongs to the rebuilt collection.
            SelectedItem = null;
        }

        protected override async Task ProcessItemTappedAsync(DeliveryNoteListItemViewModel model)
        {
            await base.ProcessItemTappedAsync(model);

            // IsBusy is cleared inside LoadDeliveryNote, right after the remote fetch.
            IsBusy = true;

            // A null result means the fetch failed or the note was rejected, and the user has
            // already seen a message explaining why.
            var deliveryNote = await LoadDeliveryNote(model.Item);
            if (deliveryNote != null)
            {
                var wizard = new DeliveryNoteWizardController(Navigation, Dialog, _deliveryNoteManager, this);
                await wizard.RunWizardFlow(Context.Supplier, deliveryNote, model.Name);
            }
        }

        protected override async Task OnReactivateAsync()
        {
            await base.OnReactivateAsync();
            // The list is refreshed without waiting when returning to this page.
            ThreadHelper.FireAndForget(() => UpdateItemsAsync(false));
        }

        protected override List<SortingField> GetSortingFields()
        {
            return new List<SortingField>
            {
                new SortingField(SortingFieldId.DeliveryNoteList_Name, SharedStrings.Common_Title_Name),
            };
        }

        protected override List<Controls.FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId, SortingOrder direction)
        {
            var list = new List<Controls.FieldDescriptor>();
            // Name is the only sorting field offered, so any other id yields an empty descriptor
            // list.
            if (sortingId == SortingFieldId.DeliveryNoteList_Name)
            {
                list.Add(new Controls.FieldDescriptor(nameof(DeliveryNoteListItemViewModel.Name), direction, new StringIgnoreCaseComparer(nameof(DeliveryNoteListItemViewModel.Name))));
            }

            return list;
        }

        protected override string ListItemNamePlural => SharedStrings.List_Info_DeliveryNote_Pl;

        protected override string ListItemNameSingular => SharedStrings.List_Info_DeliveryNote_Si;

        protected override MenuParameters GetListItemMenuParameters(DeliveryNoteListItemViewModel itemViewModel)
        {
            // Returns the default MenuParameters value for every item.
            return default;
        }

        protected override MenuParameters GetContextMenuParameters()
        {
            return new MenuParameters(MenuId.DeliveryNoteListMenu);
        }

        private async Task<DeliveryNoteModel> LoadDeliveryNote(DeliveryNoteRef noteRef)
        {
            DeliveryNoteModel result;

            try
            {
                result = await _supplierClientFactory.CreateForDeliveryNotes(Context.Supplier.ConnectionInfoId)
                    .GetDeliveryNote(noteRef.Name);

                IsBusy = false;
            }
            catch (SupplierClientException exc)
            {
                IsBusy = false;
                Logger.Warning(exc);
                var message = ErrorMessageProvider.GetErrorDetailsText(exc);
                await Dialog.ShowMessage(message, SharedStrings.DeliveryNote_GetDeliveryNoteError);
                return null;
            }

            var settings = _settingsManager.GetSettings();

            // Notes flagged FromPDA are refused before any order or store checks.
            if (result.FromPDA)
            {
                await Dialog.ShowMessage(SharedStrings.DeliveryNote_NotAllovedToReceiveDeliveryNote, SharedStrings.Common_Sorry);
                return null;
            }

            if (result.HasOrderNumber)
            {
                // The order is looked up before the license check, but it is only used once the
                // license check has passed.
                var order = _orderManager.GetOrderModelByOrderNumber(result.OrderNumber);

                if (!settings.RettigheterFlags.HPCBestillingOrdre)
                {
                    await Dialog.ShowMessage(SharedStrings.DeliveryNoteWizardDetails_NoPurchaseLicense, SharedStrings.Common_Sorry);
                    return null;
                }

                // An order that is missing or marked IsFree cannot receive the note.
                if (order == null || order.IsFree)
                {
                    await Dialog.ShowMessage(SharedStrings.DeliveryNoteWizardDetails_OrderNotExist, SharedStrings.Common_Sorry);
                    return null;
                }

                // If the note also has a store number, the store branch below overwrites this
                // type.
                result.DeliveryNoteType = DeliveryNoteType.Order;
            }

            if (result.HasStoreNumber)
            {
                var store = _materialManager.GetStoreByBackofficeId(result.StoreNumber);
                // Because && binds tighter than ||, the store is accepted when it matches LagerNr,
                // or when it matches Hovedlager and PurchaseToCompanyStore is set. For example,
                // with LagerNr 5 and Hovedlager 1, store 5 passes, store 1 passes only with the
                // flag, and store 7 is refused.
                if (store == null || store.StoreNumber != settings.LagerNr && (store.StoreNumber != settings.Hovedlager || !settings.RettigheterFlags.PurchaseToCompanyStore))
                {
                    await Dialog.ShowMessage(SharedStrings.DeliveryNoteWizardDetails_StoreNotExist, SharedStrings.Common_Sorry);
                    return null;
                }

                // A store matching Hovedlager counts as MainStore even when it also equals
                // LagerNr; otherwise the note is OwnStore.
                result.DeliveryNoteType = (store.StoreNumber == settings.Hovedlager) ? DeliveryNoteType.MainStore : DeliveryNoteType.OwnStore;
            }

            return result;
        }
    }
}
