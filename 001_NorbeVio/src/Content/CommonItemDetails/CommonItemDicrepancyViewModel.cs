/*
 * Holds the discrepancy choice for one common item and mirrors it into the item's
 * ServiceTaskDiscrepancyId. Init must be called first, because every other member reads the item
 * or picker list it stores. A pick through SelectedItem writes the id and raises
 * DiscrepancyChanged. SetDefault and Init instead go through SetSelectedDiscrepancyItem, which
 * only raises PropertyChanged and therefore never fires DiscrepancyChanged.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorbeVio.Content.CommonItemDetails
{
    public class CommonItemDicrepancyViewModel : ViewModelBase
    {
        private const int DefaultDiscrepancyId = 0;

        /// <summary>
        /// Id captured at Init so RestoreState can write it back.
        /// </summary>
        private int _initialDiscrepancyId;
        private CommonItemContentItemModel _item;
        private PickerItemModel _selectedItem;
        private List<PickerItemModel> _pickerItems;

        private bool _hasDiscrepancies;
        
        public event EventHandler<int> DiscrepancyChanged;

        public List<PickerItemModel> PickerItems
        {
            get
            {
                return _pickerItems;
            }
            set
            {
                this.SetField(ref _pickerItems, value);
            }
        }

        public bool HasDiscrepancies
        {
            get
            {
                return _hasDiscrepancies;
            }
            set
            {
                this.SetField(ref _hasDiscrepancies, value);
            }
        }

        public bool DiscrepancyNotSet
        {
            get
            {
                // Is false when nothing is selected. Is true only for a selected entry whose id is
                // 0 or below, such as the default entry.
                return _selectedItem != null && _selectedItem.Id <= 0;
            }
        }

        public PickerItemModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // SetField returns true only when the reference changes, so re-selecting the same
                // item neither writes the model nor raises the event.
                if (this.SetField(ref _selectedItem, value))
                {
                    var valueId = (int)_selectedItem.Id;
                    _item.ServiceTaskDiscrepancyId = valueId;
                    OnDiscrepancyChanged(valueId);
                }
            }
        }

        public virtual void Init(CommonItemContentItemModel commonItem)
        {
            _item = commonItem;

            HasDiscrepancies = commonItem.HasDiscrepancies;

            // Without discrepancies, PickerItems stays unset, and SetDefault and RestoreState do
            // nothing.
            if (HasDiscrepancies)
            {
                PickerItems = new List<PickerItemModel>(commonItem.ServiceTaskDiscrepancyItems);
                var id = commonItem.ServiceTaskDiscrepancyId;
                _initialDiscrepancyId = id;
                SetSelectedDiscrepancyItem(id);
            }
        }

        private void SetSelectedDiscrepancyItem(int value)
        {
            // This uses the requested id if it is listed, else the id-0 entry, else null. For
            // example, id 7 with entries 0, 3 and 5 selects entry 0.
            _selectedItem = PickerItems.FirstOrDefault(model => model.Id == value) ??
                PickerItems.FirstOrDefault(model => model.Id == DefaultDiscrepancyId);

            // The model receives the requested value even when a fallback entry was selected. In
            // the example, it keeps 7.
            _item.ServiceTaskDiscrepancyId = value;

            // The backing field is set directly, so only the property notification fires and
            // DiscrepancyChanged listeners are not called.
            OnPropertyChanged(nameof(SelectedItem));
        }

        public void SetDefault()
        {
            if (HasDiscrepancies)
            {
                SetSelectedDiscrepancyItem(DefaultDiscrepancyId);
            }
        }

        /// <summary>
        /// Only the model id is reverted; the current selection and picker list stay as they are.
        /// </summary>
        public virtual void RestoreState()
        {
            if(HasDiscrepancies)
            {
                _item.ServiceTaskDiscrepancyId = _initialDiscrepancyId;
            }
        }

        protected virtual void OnDiscrepancyChanged(int newDiscrepancyId)
        {
            DiscrepancyChanged?.Invoke(this, newDiscrepancyId);
        }
    }
}
