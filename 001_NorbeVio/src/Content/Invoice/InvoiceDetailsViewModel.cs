/*
 * Backs an invoice-details screen that lets the user pick an invoice type and, for one type, enter
 * a fixed price, reading and writing the values through an IInvoiceDetailsContext.
 * OnInitializeAsync fills the type list and copies the context's stored model into the bound
 * properties. The setters re-run EvaluateIsValid, and changes to IsValid re-query OkCommand's
 * CanExecute. The OK command either just navigates back for a read-only context or saves through
 * the context and navigates back with this view model.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.Invoice
{
    public class InvoiceDetailsViewModel : ContentViewModel<IInvoiceDetailsContext>
    {
        [JsonIgnore]
        private readonly IInvoiceManager _invoiceManager;
        [JsonIgnore]
        private readonly IOrderManager _orderManager;

        private InvoiceTypeModel _selectedInvoiceType;
        private List<InvoiceTypeModel> _invoiceTypes;
        private double _fixPrice;

        public InvoiceTypeModel SelectedInvoiceType
        {
            get => _selectedInvoiceType;
            set
            {
                // When SetField reports a change, the visibility and validity both depend on the
                // new type, so both are refreshed.
                if (SetField(ref _selectedInvoiceType, value))
                {
                    OnPropertyChanged(nameof(FixPriceIsVisible));
                    EvaluateIsValid();
                }
            }
        }

        public List<InvoiceTypeModel> InvoiceTypes
        {
            get => _invoiceTypes;
            set => SetField(ref _invoiceTypes, value);
        }
        
        public double FixPrice
        {
            get => _fixPrice;
            set
            {
                if (SetField(ref _fixPrice, value))
                {
                    OnPropertyChanged(nameof(FixPriceIsValid));
                    EvaluateIsValid(); 
                }
            }
        }


        public bool InvoicesAreAvailable => Context?.IsReadOnly == false;
        /// <summary>
        /// The price field is shown only when the selected type's Id is 2, and is hidden when no
        /// type is selected.
        /// </summary>
        public bool FixPriceIsVisible => SelectedInvoiceType?.Id == 2;
        
        /// <summary>
        /// Any non-zero price counts as valid, including negative values.
        /// </summary>
        public bool FixPriceIsValid => FixPrice != 0;

        public ICommand CancelCommand { get; }
        public ICommand OkCommand { get; }

        public InvoiceDetailsViewModel(IInvoiceManager invoiceManager, IOrderManager orderManager)
        {
            _invoiceManager = invoiceManager;
            _orderManager = orderManager;

            // Runs before the IsValidChanged handler is attached, so this first evaluation does
            // not touch OkCommand.
            EvaluateIsValid();
            IsValidChanged += (sender, args) => OkCommand.RaiseCanExecuteChanged();
            
            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());
            OkCommand = new CustomCommand(async () => await ExecuteOkCommand(), () => IsValid);
        }

        protected override Task OnInitializeAsync()
        {
            // The list is filled before SelectedInvoiceType is set so the selection has its items
            // available.
            InvoiceTypes = _invoiceManager.GetInvoiceTypes();

            var loadedModel = Context.LoadModel();
            SelectedInvoiceType = _invoiceManager.GetInvoiceById(loadedModel.Invoice);
            FixPrice = loadedModel.FixPrice;
            
            // Raised by hand because it depends on Context rather than on a setter.
            OnPropertyChanged(nameof(InvoicesAreAvailable));

            return Task.FromResult(false);
        }


        private void EvaluateIsValid()
        {
            // For example, type Id 2 with price 0 gives false, while any other type gives true
            // whatever the price.
            IsValid = !FixPriceIsVisible || FixPriceIsValid;
        }

        private async Task ExecuteOkCommand()
        {
            // A read-only context closes the screen without saving.
            if (Context.IsReadOnly)
                await Navigation.NavigateBackAsync();
            else if(IsValid && SelectedInvoiceType != null)
            {
                // The cast truncates the price, so 12.7 is stored as 12.
                Context.SaveModel(new InvoiceConfigModel(SelectedInvoiceType.Id, (int)FixPrice), _orderManager);

                await Navigation.NavigateBackAsync<InvoiceDetailsViewModel>(this);
            }
        }
    }
}
