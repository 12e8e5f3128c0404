/*
 * Runs a one-step wizard that collects delivery note receipt details and then accepts the receipt.
 * RunWizardFlow resets the shared context, builds the flow and opens the details step. On save,
 * the context becomes an AcceptReceiptModel handed to the manager. A toast is shown only on
 * success, and the app then returns to the order list root either way.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.OrderList;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Wizards.DeliveryNoteWizard.Steps;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace NorbeVio.Wizards.DeliveryNoteWizard
{
    public class DeliveryNoteWizardController : WizardControllerBase
    {
        private readonly IDialogService _dialogService;
        private readonly IDeliveryNoteManager _deliveryNoteManager;

        public DeliveryNoteWizardContext WizardContext { get; set; }

        public DeliveryNoteWizardController(INavigationService navigationService, IDialogService dialogService,
            IDeliveryNoteManager deliveryNoteManager, ContentViewModel wizardOwner) : base(navigationService, wizardOwner)
        {
            this._dialogService = dialogService;
            this._deliveryNoteManager = deliveryNoteManager;
        }

        /// <summary>
        /// Before this runs, RunWizardFlow must have set SelectedConnectionSupplier.
        /// </summary>
        protected override async Task OnSave()
        {
            AcceptReceiptModel deliveryNoteModel = new AcceptReceiptModel(this.WizardContext.SelectedConnectionSupplier.ConnectionInfoId,
                this.WizardContext.DeliveryNoteName, this.WizardContext.Model, this.WizardContext.SelectedOrderId, this.WizardContext.SelectedSupplier?.Id ?? 0,
                this.WizardContext.NeedListName, this.WizardContext.Reference, this.WizardContext.DeliveryNoteType, this.WizardContext.Grouping1,
                this.WizardContext.Grouping2, this.WizardContext.Grouping3, this.WizardContext.CreateNeedList);

            // The result only controls the toast. Navigation below still happens when it is false.
            bool addStatus = this._deliveryNoteManager.AcceptReceipt(deliveryNoteModel);

            if (addStatus)
            {
                // Only Rental, Parcel and Goods get a message. Any other type saves without
                // feedback.
                if (this.WizardContext.DeliveryNoteType == DeliveryNoteType.Rental)
                {
                    await this._dialogService.ShowToast(SharedStrings.MaterialSearch_AddedToOrderMesage);
                }
                else if (this.WizardContext.DeliveryNoteType == DeliveryNoteType.Parcel || this.WizardContext.DeliveryNoteType == DeliveryNoteType.Goods)
                {
                    await this._dialogService.ShowToast(SharedStrings.DeliveryNoteWizardDetails_MaterialAddedToStore);
                }
            }

            // Resets the stack to the order list, so the wizard pages are not left to navigate
            // back to.
            await this.NavigationService.NavigateToRootAsync<OrderListViewModel, OrderListViewModel.NavigationData>();
        }

        /// <summary>
        /// The flow holds a single details step, so CurrentFlow.First() in RunWizardFlow always
        /// finds one.
        /// </summary>
        protected override void OnUpdateCurrentFlow()
        {
            this.CurrentFlow = new ObservableCollection<Type>
            {
                typeof(DeliveryNoteWizardDetailsStepViewModel),
            };
        }

        /// <summary>
        /// Step types other than the details step are ignored and no navigation occurs.
        /// </summary>
        protected override async Task OnNavigateToStep(Type stepType)
        {
            if (stepType == typeof(DeliveryNoteWizardDetailsStepViewModel))
            {
                await this.NavigationService.NavigateToAsync<DeliveryNoteWizardDetailsStepViewModel, DeliveryNoteWizardController>(this);
            }
        }

        /// <summary>
        /// Entry point. Call it before any save so that the context exists.
        /// </summary>
        public async Task RunWizardFlow(SupplierItemModel supplierItemModel, DeliveryNoteModel deliveryNote, string modelName)
        {
            // A fresh context discards values from any earlier run of this controller.
            this.WizardContext = new DeliveryNoteWizardContext();
            this.WizardContext.SelectedConnectionSupplier = supplierItemModel;
            this.WizardContext.SelectedDeliveryNote = deliveryNote;
            this.WizardContext.DeliveryNoteName = modelName;
            this.OnUpdateCurrentFlow();
            await this.NavigateToStep(this.CurrentFlow.First());
        }
    }
}
