/*
 * Holds the state of an order list search bar: one selected search category, mirrored into five
 * toggle flags, plus an optional filter picker. A view passes a category name as a string through
 * SearchButtonCommand. That name is parsed into the enum and stored in SelectedSearchButton, whose
 * setter resets the toggles and reruns the search when text is present. Picking a filter item also
 * reruns the search. Search text and the search itself come from the base class.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.OrderList
{
  public class OrderListSearchBarViewModel : SearchBarViewModelBase
  {
    private bool _isOrderButtonToggled;
    private bool _isCustomerButtonToggled;
    private bool _isAddressButtonToggled;
    private bool _isEquipmentButtonToggled;

    private bool _isAllButtonToggled;

    /// <summary>
    /// Only stored and raised for binding; nothing in this class reads it or ties it to the
    /// equipment toggle.
    /// </summary>
    private bool _isEquipmentButtonVisible;

    /// <summary>
    /// Null until a button is first chosen; while null, SetButtons leaves every toggle as it is.
    /// </summary>
    private ListSearchFilterBarSelectedButton? _selectedSearchButton;

    private ICommand _searchButtonCommand;
    private ICommand _scanCommand;

    private List<PickerItemModel> _filterItems;

    private PickerItemModel _selectedFilterItem;

    #region Properties

    public bool IsOrderButtonToggled
    {
      get => _isOrderButtonToggled;
      set { SetField(ref _isOrderButtonToggled, value); }
    }

    public bool IsCustomerButtonToggled
    {
      get => _isCustomerButtonToggled;
      set { SetField(ref _isCustomerButtonToggled, value); }
    }

    public bool IsAddressButtonToggled
    {
      get => _isAddressButtonToggled;
      set { SetField(ref _isAddressButtonToggled, value); }
    }

    public bool IsEquipmentButtonToggled
    {
      get => _isEquipmentButtonToggled;
      set { SetField(ref _isEquipmentButtonToggled, value); }
    }

    public bool IsAllButtonToggled
    {
      get => _isAllButtonToggled;
      set { SetField(ref _isAllButtonToggled, value); }
    }

    public bool IsEquipmentButtonVisible
    {
      get => _isEquipmentButtonVisible;
      set => SetField(ref _isEquipmentButtonVisible, value);
    }

    public ListSearchFilterBarSelectedButton? SelectedSearchButton
    {
      get => _selectedSearchButton;
      set
      {
        // The follow-up work runs only when SetField reports a change, so choosing the already
        // selected button neither resets the toggles nor searches again.
        if (SetField(ref _selectedSearchButton, value))
        {
          SetButtons();

          // A new category with empty search text is just recorded; for example, switching to
          // CustomerButton with text "abc" reruns the search at once, but with no text it does
          // not.
          if (!String.IsNullOrEmpty(SearchText))
          {
            OnExecuteSearch();
          }
        }
      }
    }

    /// <summary>
    /// Created lazily on first read and then reused, so every binding shares one command instance.
    /// </summary>
    public ICommand SearchButtonCommand => _searchButtonCommand ?? (_searchButtonCommand = new CustomCommand<String>(SetSelectedButton));

    public ICommand ScanCommand
    {
      get => _scanCommand;
      set => SetField(ref _scanCommand, value);
    }

    public List<PickerItemModel> FilterItems
    {
      get => _filterItems;
      set
      {
        if (SetField(ref _filterItems, value))
        {
          // IsFilterVisible has no backing field, so its change must be raised here by hand
          // whenever the list reference changes.
          OnPropertyChanged("IsFilterVisible");
        }
      }
    }

    public PickerItemModel SelectedFilterItem
    {
      get => _selectedFilterItem;
      set
      {
        // Choosing a filter reruns the search even when the search text is empty, unlike a
        // category change.
        if (SetField(ref _selectedFilterItem, value))
        {
          OnExecuteSearch();
        }
      }
    }

    /// <summary>
    /// An empty but non-null list still counts as visible; only null hides the filter.
    /// </summary>
    public Boolean IsFilterVisible => FilterItems != null;

    #endregion

    #region Methods

    private Task SetSelectedButton(String param)
    {
      // Enum.Parse matches the member name case-sensitively and throws ArgumentException for a
      // string that names no member, so command parameters must spell enum names exactly.
      SelectedSearchButton = (ListSearchFilterBarSelectedButton)Enum.Parse(typeof(ListSearchFilterBarSelectedButton), param);
      return Task.CompletedTask;
    }

    /// <summary>
    /// Sets exactly one toggle true and the other four false, so the bar shows one active category.
    /// </summary>
    private void SetButtons()
    {
      switch (SelectedSearchButton)
      {
        // Reached for a null selection or any value not listed below, and changes no toggle.
        default:
          break;
        case ListSearchFilterBarSelectedButton.OrderButton:
          IsOrderButtonToggled = true;
          IsCustomerButtonToggled = false;
          IsAddressButtonToggled = false;
          IsEquipmentButtonToggled = false;
          IsAllButtonToggled = false;
          break;
        case ListSearchFilterBarSelectedButton.CustomerButton:
          IsOrderButtonToggled = false;
          IsCustomerButtonToggled = true;
          IsAddressButtonToggled = false;
          IsEquipmentButtonToggled = false;
          IsAllButtonToggled = false;
          break;
        case ListSearchFilterBarSelectedButton.AddressButton:
          IsOrderButtonToggled = false;
          IsCustomerButtonToggled = false;
          IsAddressButtonToggled = true;
          IsEquipmentButtonToggled = false;
          IsAllButtonToggled = false;
          break;
        case ListSearchFilterBarSelectedButton.EquipmentButton:
          IsOrderButtonToggled = false;
          IsCustomerButtonToggled = false;
          IsAddressButtonToggled = false;
          IsEquipmentButtonToggled = true;
          IsAllButtonToggled = false;
          break;
        case ListSearchFilterBarSelectedButton.AllButton:
          IsOrderButtonToggled = false;
          IsCustomerButtonToggled = false;
          IsAddressButtonToggled = false;
          IsEquipmentButtonToggled = false;
          IsAllButtonToggled = true;
          break;
      }
    }
    #endregion
  }
}
