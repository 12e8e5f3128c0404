/*
 * Keeps a checked flag in step with a quantity for a material search list item. Setting a nonzero
 * quantity checks the item and zero unchecks it. Each actual change of the flag invokes the
 * callback passed to the constructor. Each quantity change also raises a change notification for
 * IsQuantityChanged, which compares against OriginalQuantity.
 */
using System;
using NorbeVio.Bll.Models.MaterialSearch;

namespace NorbeVio.Content.MaterialSearch.Base
{
    internal class BaseMaterialSearchItemCheckboxViewModel : BaseMaterialSearchItemViewModel
    {
        private bool _isChecked;
        private double _actualQuantity;
        private readonly Action _changeAddButtonVisibilityAction;

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                // The callback runs only when SetField reports a real change, so assigning the
                // same value does not fire it.
                if (SetField(ref _isChecked, value, nameof(IsChecked)))
                {
                    _changeAddButtonVisibilityAction?.Invoke();
                }
            }
        }

        public double OriginalQuantity { get; set; }

        public double ActualQuantity
        {
            get => _actualQuantity;
            set
            {
                if (SetField(ref _actualQuantity, value, nameof(ActualQuantity)))
                {
                    IsChecked = _actualQuantity != 0d;
                    OnPropertyChanged(nameof(IsQuantityChanged));
                }
            }
        }

        /// <summary>
        /// Uses a 0.001 tolerance rather than exact equality: with an original of 2, an actual of
        /// 2.0005 counts as unchanged while 2.002 counts as changed.
        /// </summary>
        public bool IsQuantityChanged => Math.Abs(ActualQuantity - OriginalQuantity) > 0.001;

        protected BaseMaterialSearchItemCheckboxViewModel(
            BaseMaterialSearchItemModel model,
            IMaterialSearchContentViewModelBase parent,
            Action changeAddButtonVisibilityAction)
            : base(model, parent)
        {
            _changeAddButtonVisibilityAction = changeAddButtonVisibilityAction;
        }
    }
}
