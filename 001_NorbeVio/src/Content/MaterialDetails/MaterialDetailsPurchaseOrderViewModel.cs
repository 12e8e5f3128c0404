/*
 * Adds one new item to an existing purchase order identified by the navigation data's
 * PurchaseOrderId. The user types or scans an article number, and a lookup fills the description
 * and unit from material sources. On initialization the supplier picker is loaded and preselected
 * from settings. Saving builds a PurchaseOrderItemModel from the form fields, hands it to the
 * purchase order manager, and navigates back with a result flag. The ArticleNumber setter uses
 * SubmitCommand, so the number should only change after OnInitializeAsync has created that
 * command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Test;
using NorbeVio.Controls.Form;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;

namespace NorbeVio.Content.MaterialDetails
{
    public class MaterialDetailsPurchaseOrderViewModel : ContentViewModel<MaterialDetailsPurchaseOrderViewModel.NavigationData>, IAcceptsResult<ScanResult>
    {
        [JsonIgnore]
        private readonly IMaterialManager _materialManager;
        [JsonIgnore]
        private readonly IMaterialHelperManager _materialHelperManager;
        [JsonIgnore]
        private readonly IPurchaseOrderManager _purchaseOrderManager;
        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;

        private string _articleNumber;
        private string _description;
        /// <summary>
        /// Nullable so an untouched field can be told apart from an entered value; ActualQuantity
        /// reads it as 0.0 until set.
        /// </summary>
        private double? _actualQuantity;
        private SupplierItemModel _supplierSelected;
        private List<SupplierItemModel> _supplierItems;

        public MaterialDetailsPurchaseOrderViewModel(IMaterialManager materialManager, IMaterialHelperManager materialHelperManager, IPurchaseOrderManager purchaseOrderManager, ISettingsManager settingsManager)
        {
            _materialManager = materialManager;
            _materialHelperManager = materialHelperManager;
            _purchaseOrderManager = purchaseOrderManager;
            _settingsManager = settingsManager;

            DictionarySupport = new DictionarySupport(Navigation);

            CancelCommand = new CustomCommand(async () =>
            {
                await Navigation.NavigateBackAsync();
            });

            ScanArticleNumberCommand = new CustomCommand(async () =>
            {
                // The scanner screen returns its result through ReactivateAsync, which fills the
                // article number and runs the lookup.
                await Navigation.NavigateToAsync<ScanBarcodeViewModel, NullContext>(null);
            });

            // OnLookUpArticleCommand is async void and runs on its own, so this returns an already
            // completed task instead of awaiting the lookup.
            LookUpArticleCommand = new CustomCommand(() =>
            {
                OnLookUpArticleCommand(false);

                return System.Threading.Tasks.Task.CompletedTask;
            });
        }

        /// <summary>
        /// Blank or whitespace scan text is ignored and the form is left as it was; otherwise the
        /// lookup runs with useArticleNo2 set to true, unlike the manual lookup command.
        /// </summary>
        public System.Threading.Tasks.Task ReactivateAsync(ScanResult result)
        {
            var text = result.Text;

            if (string.IsNullOrWhiteSpace(text) == false)
            {
                ArticleNumber = text;

                OnLookUpArticleCommand(true);
            }
            return System.Threading.Tasks.Task.FromResult(false);
        }
        protected override System.Threading.Tasks.Task OnInitializeAsync()
        {
            Title = SharedStrings.Common_Add;

            // Created here rather than in the constructor, with IsFormValid as its can-execute
            // check; the property has a private setter without notification, so the change is
            // raised by hand for bound views.
            SubmitCommand = new CustomCommand(async () => await Save(), () => IsFormValid);
            OnPropertyChanged(nameof(SubmitCommand));

            InitSupplier();

            return System.Threading.Tasks.Task.FromResult(false);
        }

        #region Properties

        #region Fieldss

        public class NavigationData
        {
            public int PurchaseOrderId { get; private set; }

            public NavigationData(int purchaseOrderId)
            {
                PurchaseOrderId = purchaseOrderId;
            }
        }

        public string ArticleNumber
        {
            get => _articleNumber;
            set
            {
                // SetField returns true only when the value actually changed, so validity and
                // can-execute updates fire only on real edits.
                if (SetField(ref _articleNumber, value))
                {
                    OnPropertyChanged(nameof(ArticleNumberInvalid));
                    SubmitCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public string Description
        {
            get => _description;
            set => SetField(ref _description, value);
        }

        public double ActualQuantity
        {
            get => _actualQuantity ?? 0.0;
            set => SetField(ref _actualQuantity, value);
        }

        private string Unit { get; set; }

        #endregion

        #region Basics

        public IDictionarySupport DictionarySupport { get; }

        public bool IsEditable => true;

        /// <summary>
        /// Built from Unit, which only the article lookup sets; before a lookup the label uses
        /// whatever the formatter gives for a null unit.
        /// </summary>
        public string ActualQuantityLabel => $"{SharedStrings.Common_Quantity} ({TextFormatters.GetMaterialUnitForUI(Unit, false)})";

        #endregion

        #region Validation

        /// <summary>
        /// Only null or empty counts as invalid, so a whitespace-only number passes here even
        /// though the lookup ignores it.
        /// </summary>
        public bool ArticleNumberInvalid => string.IsNullOrEmpty(ArticleNumber);

        private bool IsFormValid => ArticleNumberInvalid == false;

        #endregion

        #region Commands

        public System.Windows.Input.ICommand SubmitCommand { get; private set; }

        public System.Windows.Input.ICommand CancelCommand { get; }

        public System.Windows.Input.ICommand ScanArticleNumberCommand { get; }

        public System.Windows.Input.ICommand LookUpArticleCommand { get; }

        #endregion

        #region Supplier

        public SupplierItemModel SupplierSelected
        {
            get => _supplierSelected;
            set => SetField(ref _supplierSelected, value);
        }

        public List<SupplierItemModel> SupplierItems
        {
            get => _supplierItems;
            set
            {
                if (SetField(ref _supplierItems, value))
                {
                    OnPropertyChanged(nameof(SupplierVisible));
                }
            }
        }

        /// <summary>
        /// The supplier picker can be changed only when the settings do not enforce the preferred
        /// supplier.
        /// </summary>
        public bool SupplierEnabled => _settingsManager.GetSettings().UsePreferredSupplier == false;

        /// <summary>
        /// False both when the list was never loaded and when it came back empty.
        /// </summary>
        public bool SupplierVisible => SupplierItems != null && SupplierItems.Count > 0;

        #endregion

        #endregion

        #region Private methods

        private async void OnLookUpArticleCommand(bool useArticleNo2)
        {
            var articleNumber = ArticleNumber;
            if (string.IsNullOrWhiteSpace(articleNumber)) return;

            // On a miss the dialog is shown and Description and Unit keep their earlier values.
            var material = _materialHelperManager.FindMaterialInMultipleSources(articleNumber, 0, useArticleNo2, false);
            if (material != null)
            {
                Description = material.Description;
                Unit = material.Unit;
            }
            else
            {
                await Dialog.ShowMessage(SharedStrings.MaterialEdit_NoMatchesFound);
            }
        }

        private async System.Threading.Tasks.Task Save()
        {
            // Repeats the can-execute check so a direct call cannot save an item without an
            // article number.
            if (IsFormValid == false) return;

            // VAT rate comes from the settings at save time, PurchasingUnit is fixed at 1, and
            // SupplierId falls back to 0 when no supplier is selected. For example, a quantity
            // that was never entered is sent as 0.0.
            var item = new PurchaseOrderItemModel
            {
                PurchaseOrderId = Context.PurchaseOrderId,
                ArticleNumber = ArticleNumber,
                Description = Description,
                Quantity = ActualQuantity,
                VATRate = _settingsManager.GetSettings().MVASats,
                PurchasingUnit = 1,
                SupplierId = SupplierSelected?.Id ?? 0
            };
            _purchaseOrderManager.CreatePurchaseOrderItem(item);

            // Passing true tells the previous screen that an item was added.
            await Navigation.NavigateBackAsync(new ScreenResult(true));
        }

        public class ScreenResult
        {
            public bool IsModified { get; }

            public ScreenResult(bool isModified)
            {
                IsModified = isModified;
            }
        }

        private void InitSupplier()
        {
            // Set before the selection so SupplierVisible is refreshed through the SupplierItems
            // setter.
            SupplierItems = _materialManager.GetSuppliersForPicker();

            var preferredSupplier = _settingsManager.GetSettings().ForetrukketGrossist;
            // FirstOrDefault yields null when the preferred supplier id is not in the list, which
            // leaves the picker without a selection and later saves SupplierId 0.
            SupplierSelected = SupplierItems.FirstOrDefault(i => i.Id == preferredSupplier);
        }

        #endregion
    }
}
