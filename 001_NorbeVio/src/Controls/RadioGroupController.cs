/*
 * Holds radio items added one by one and keeps SelectedItem and the items' IsToggled flags in step
 * by listening to each item's toggle changes. An item switched off while it is selected is
 * switched back on, so toggling items can move the selection but never clear it.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Controls
{
    /// <summary>
    /// Keeps one of its radio items toggled: toggling an item makes it the selected item and
    /// untoggles the others.
    /// </summary>
    public class RadioGroupController : ViewModelBase
    {
        private readonly List<IRadioItemModel> _radioItems = new List<IRadioItemModel>();
        private IRadioItemModel _selectedItem;

        public IReadOnlyList<IRadioItemModel> RadioItems => _radioItems;

        public IRadioItemModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                // When SetField reports no change the method stops here, so setting the same item
                // again leaves the flags as they are.
                if (!SetField(ref _selectedItem, value))
                    return;

                foreach (var item in _radioItems)
                    item.IsToggled = item == value;
            }
        }

        public void AddRadioItem(IRadioItemModel item)
        {
            _radioItems.Add(item);
            item.IsToggledChanged += OnItemToggledChanged;
        }

        private void OnItemToggledChanged(object sender, EventArgs e)
        {
            var item = (IRadioItemModel)sender;
            if (item.IsToggled)
                SelectedItem = item;
            else if (item == _selectedItem)
                item.IsToggled = true;
        }
    }
}
