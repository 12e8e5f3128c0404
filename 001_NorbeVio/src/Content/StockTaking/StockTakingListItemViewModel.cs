/*
 * Keeps one stock-taking list row's counted state and counted quantity in step with its store item
 * model. Checking the row or entering a count writes CountQuantity and IsCounted into the model
 * and saves it through the own-store manager. It then raises change notifications for the derived
 * properties and calls the callback passed to the constructor. The constructor copies the model's
 * saved state, so earlier counts show again.
 */
using System;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;
using Newtonsoft.Json;

namespace NorbeVio.Content.StockTaking
{
    public class StockTakingListItemViewModel : Content.StoreItemList.StoreItemViewModel
    {
        [JsonIgnore]
        private readonly IOwnStoreManager _ownStoreManager;

        private bool _isChecked;
        public event EventHandler RequestsCountValue;

        private double? _countedQuantityBinding;
        private double _countedQuantity;

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                // Only a real change runs this logic. Checking while counting is hidden raises
                // RequestsCountValue and leaves the quantity unchanged. Checking while counting is
                // shown takes the full Amount, so an Amount of 12 gives 12. Unchecking resets the
                // quantity to 0.
                if (SetField(ref _isChecked, value, nameof(IsChecked)))
                {
                    if (_isChecked && !ShowQuantityCounting)
                    {
                        RequestsCountValue?.Invoke(this, new EventArgs());
                    }
                    else if (_isChecked && ShowQuantityCounting)
                    {
                        Model.CountQuantity = Model.Amount;
                        _countedQuantity = Model.Amount;
                    }
                    else
                    {
                        Model.CountQuantity = 0;
                        _countedQuantity = 0;
                    }

                    Model.IsCounted = _isChecked;
                    _ownStoreManager.UpdateOwnStoreItem(Model);
                    OnPropertyChanged(nameof(CountedQuantity));
                    OnPropertyChanged(nameof(IsAdjustedQuantityVisible));
                    OnCheckedAction(this);
                }
            }
        }

        public double? CountedQuantityBinding
        {
            get => _countedQuantityBinding;
            set
            {
                if (SetField(ref _countedQuantityBinding, value, nameof(CountedQuantityBinding)))
                {
                    // A cleared entry (null) counts as 0. The backing field is set directly, so
                    // the IsChecked setter's reset and event do not run; its notification is
                    // raised by hand below.
                    _countedQuantity = _countedQuantityBinding ?? 0;
                    Model.CountQuantity = _countedQuantity;
                    Model.IsCounted = true;
                    _isChecked = true;
                    _ownStoreManager.UpdateOwnStoreItem(Model);
                    OnPropertyChanged(nameof(CountedQuantity));
                    OnPropertyChanged(nameof(IsAdjustedQuantityVisible));
                    OnPropertyChanged(nameof(IsChecked));
                    OnCheckedAction(this);
                }
            }
        }

        public double CountedQuantity => _countedQuantity;

        /// <summary>
        /// True only when the row is checked and the count differs from stock, such as 5 in stock
        /// and 3 counted.
        /// </summary>
        public bool IsAdjustedQuantityVisible => Model.CountQuantity != Model.Amount && IsChecked;

        public bool ShowQuantityCounting { get; }

        public Action<StockTakingListItemViewModel> OnCheckedAction { get; }

        public StockTakingListItemViewModel(IListItemMenuSupport menuSupport, IOwnStoreManager ownStoreManager, OwnStoreItem ownStoreItem, bool supplierIsIgnored, bool showQuantityCounting, Action<StockTakingListItemViewModel> onCheckedAction) : base(menuSupport, ownStoreItem, supplierIsIgnored)
        {
            _ownStoreManager = ownStoreManager;
            _isChecked = Model.IsCounted;
            _countedQuantity = Model.CountQuantity;
            ShowQuantityCounting = showQuantityCounting;
            OnCheckedAction = onCheckedAction;
        }
    }
}
