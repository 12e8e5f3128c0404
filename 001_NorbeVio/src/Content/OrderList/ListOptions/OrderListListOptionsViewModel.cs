/*
 * Backs the list-options popup of the order list: it loads eight display flags from the local
 * settings, plus a grouping choice and a collapse flag from the caller's context and shared
 * preferences, for the view to bind to. On save it writes these back. The collapse option is shown
 * only when the chosen grouping is not the first entry of the grouping list. That same flag
 * decides whether Save stores the collapse preference. The chosen grouping is handed back to the
 * caller through the context's OnSaveAction, while Cancel only closes the popup.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource;
using NorbeVio.Resource.LocalizedStrings;
using Unity;
using Xamarin.Forms;

namespace NorbeVio.Content.OrderList.ListOptions
{
    /// <summary>
    /// Context, typed by OrderListListOptionsParameters, supplies the grouping list, the current
    /// grouping, ParentScreenId and OnSaveAction.
    /// </summary>
    public class OrderListListOptionsViewModel : ContentViewModel<OrderListListOptionsParameters>
    {
        private bool _isOrderNumberChecked;
        private bool _isWorkLocationNameChecked;
        private bool _isWorkLocationChecked;
        private bool _isCustomerChecked;
        private bool _isDescriptionChecked;
        private bool _isEquipmentChecked;
        private bool _isDisplaySlackDatesChecked;
        private bool _isShowPostcodeChecked;
        /// <summary>
        /// Derived from SelectedGrouping rather than loaded from storage; it also gates whether
        /// Save persists IsCollapseChecked.
        /// </summary>
        private bool _isCollapseVisible;
        private bool _isCollapseChecked;
        private List<PickerItem> _groupingFieldList;
        private PickerItem _selectedGrouping;
        private readonly ISettingsManager _settingsManager;
        private readonly ISharedPreferences _sharedPreferences;

        #region Properties

        public bool IsOrderNumberChecked
        {
            get => _isOrderNumberChecked;
            set => SetField(ref _isOrderNumberChecked, value);
        }

        public bool IsWorkLocationNameChecked
        {
            get => _isWorkLocationNameChecked;
            set => SetField(ref _isWorkLocationNameChecked, value);
        }

        public bool IsWorkLocationChecked
        {
            get => _isWorkLocationChecked;
            set => SetField(ref _isWorkLocationChecked, value);
        }

        public bool IsCustomerChecked
        {
            get => _isCustomerChecked;
            set => SetField(ref _isCustomerChecked, value);
        }

        public bool IsDescriptionChecked
        {
            get => _isDescriptionChecked;
            set => SetField(ref _isDescriptionChecked, value);
        }

        public bool IsEquipmentChecked
        {
            get => _isEquipmentChecked;
            set => SetField(ref _isEquipmentChecked, value);
        }

        public bool IsDisplaySlackDatesChecked
        {
            get => _isDisplaySlackDatesChecked;
            set => SetField(ref _isDisplaySlackDatesChecked, value);
        }

        public bool IsShowPostcodeChecked
        {
            get => _isShowPostcodeChecked;
            set => SetField(ref _isShowPostcodeChecked, value);
        }

        public bool IsCollapseVisible
        {
            get => _isCollapseVisible;
            set => SetField(ref _isCollapseVisible, value);
        }

        public bool IsCollapseChecked
        {
            get => _isCollapseChecked;
            set => SetField(ref _isCollapseChecked, value);
        }

        public List<PickerItem> GroupingFieldList
        {
            get => _groupingFieldList;
            set => SetField(ref _groupingFieldList, value);
        }

        public PickerItem SelectedGrouping
        {
            get => _selectedGrouping;
            set
            {
                if (SetField(ref _selectedGrouping, value))
                {
                    // Runs only when SetField returns true. With a list [A, B, C], choosing B
                    // makes the collapse option visible, and choosing A hides it again. The
                    // comparison uses != against the first list entry.
                    IsCollapseVisible = value != GroupingFieldList.FirstOrDefault();
                }
            }
        }

        public ICommand SaveCommand { get; }
        public ICommand CancelCommand { get; }

        #endregion

        public OrderListListOptionsViewModel(ISettingsManager settingsManager, ISharedPreferences sharedPreferences)
        {
            _settingsManager = settingsManager;
            _sharedPreferences = sharedPreferences;

            SaveCommand = new CustomCommand(Save);
            // Closes the popup without touching settings or preferences, so any toggled flags are
            // simply dropped.
            CancelCommand = new CustomCommand(async () => await Dialog.ClosePopupAsync());
        }

        protected override Task OnInitializeAsync()
        {
            Title = SharedStrings.Common_ListOptions;
            // Assigned before SelectedGrouping because the SelectedGrouping setter reads
            // GroupingFieldList.FirstOrDefault().
            GroupingFieldList = Context.GroupingFieldList;
            SelectedGrouping = Context.SelectedGrouping;
            // Computed again here because the setter updates visibility only when SetField reports
            // a change. For example, if Context.SelectedGrouping equals the field's starting
            // value, the setter skips that step.
            IsCollapseVisible = SelectedGrouping != GroupingFieldList.FirstOrDefault();
            // The collapse preference is stored per parent screen, so each screen that opens these
            // options keeps its own value.
            IsCollapseChecked = _sharedPreferences.GetShouldCollapseGroups(Context.ParentScreenId);

            var settings = _settingsManager.GetSettingsLocal();
            IsOrderNumberChecked = settings.OrderListDisplayOrderNameAndNumber;
            IsWorkLocationNameChecked = settings.OrderListDisplayWorkplaceName;
            IsWorkLocationChecked = settings.OrderListDisplayWorkplaceAddress;
            IsCustomerChecked = settings.OrderListDisplayCustomerName;
            IsDescriptionChecked = settings.OrderListDisplayDescription;
            IsEquipmentChecked = settings.OrderListDisplayEquipment;
            IsDisplaySlackDatesChecked = settings.OrderListDisplaySlackDates;
            // VisPostnrForst is bound to the postcode toggle in the same way as the other display
            // flags.
            IsShowPostcodeChecked = settings.VisPostnrForst;

            return Task.FromResult(true);
        }

        private Task Save()
        {
            // Fetches the settings object, overwrites only the eight order-list flags, and writes
            // it back, leaving its other settings as they were read.
            var settings = _settingsManager.GetSettingsLocal();
            settings.OrderListDisplayOrderNameAndNumber = IsOrderNumberChecked;
            settings.OrderListDisplayWorkplaceName = IsWorkLocationNameChecked;
            settings.OrderListDisplayWorkplaceAddress = IsWorkLocationChecked;
            settings.OrderListDisplayCustomerName = IsCustomerChecked;
            settings.OrderListDisplayDescription = IsDescriptionChecked;
            settings.OrderListDisplayEquipment = IsEquipmentChecked;
            settings.OrderListDisplaySlackDates = IsDisplaySlackDatesChecked;
            settings.VisPostnrForst = IsShowPostcodeChecked;
            _settingsManager.UpdateSettingsLocal(settings);

            // When the collapse option is hidden, the stored collapse preference for this screen
            // is left as it was, not overwritten.
            if (IsCollapseVisible)
            {
                _sharedPreferences.SetShouldCollapseGroups(Context.ParentScreenId, IsCollapseChecked);
            }

            // Invoked after settings are saved, so the caller can apply the new grouping with the
            // updated display flags already stored.
            Context.OnSaveAction.Invoke(SelectedGrouping);

            return Task.CompletedTask;
        }
    }
}
