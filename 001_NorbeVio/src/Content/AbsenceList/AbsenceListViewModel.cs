/*
 * Shows a sortable, searchable list of absence entries, each item also receiving the machine
 * owner's Id. On initialization, and when rows in the "TidAnnet" table change,
 * UpdateItemsImplAsync reloads every absence from the absence manager. It rebuilds the search
 * bar's employee and salary code pickers from that set, applies the search if the search bar is
 * active, and replaces Items. Tapping an item or choosing copy opens the hours-and-costs details
 * page. Delete asks for confirmation, then goes through the hours-and-costs manager and removes
 * the item from the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.AbsenceDetails;
using NorbeVio.Content.HoursAndCostsDetails;
using NorbeVio.Content.HoursAndCostsList;
using NorbeVio.Content.HoursSummaryReport;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Timer;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Controls;
using NorbeVio.Dal.Models;

namespace NorbeVio.Content.AbsenceList
{
    [MasterViewModel]
    public class AbsenceListViewModel : ListViewModelEx<AbsenceListItemViewModel, NullContext>
    {
        private readonly IAbsenceManager _absenceManager;
        private readonly IHoursAndCostsManager _hoursAndCostsManager;
        private readonly Employee _machineOwner;

        /// <summary>
        /// Filled by the "TidAnnet" subscription; ProcessDatabaseChanges reads its affected ids to
        /// decide whether the list must be reloaded.
        /// </summary>
        private TableChangeCollector _hoursChanges;

        protected override string ListItemNamePlural => SharedStrings.HoursAndCosts_Info_Entry_Pl;
        protected override string ListItemNameSingular => SharedStrings.HoursAndCosts_Info_Entry_Si;
        public override SearchBarViewModelBase SearchBarVM { get; }

        public ICommand CreateAbsenceCommand { get; set; }
        public ICommand ShowHoursReportCommand { get; set; }

        public AbsenceListViewModel(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager,
            TimerMenuController timerMenuController, IAbsenceManager absenceManager, IHoursAndCostsManager hoursAndCostsManager)
            : base(sharedPreferences, menuController, settingsManager)
        {
            _absenceManager = absenceManager;
            _hoursAndCostsManager = hoursAndCostsManager;

            // Subscribed in the constructor so changes to this table are collected from the start
            // of the view model's life.
            _hoursChanges = SubscribeTableChanges("TidAnnet");
            NavigationBarVM.Title = SharedStrings.AbsenceList_Title;
            NavigationBarVM.ShowTimerButton = true;
            NavigationBarVM.ShowSearchButton = true;
            NavigationBarVM.ShowTimerCommand = timerMenuController.GetTimerMenuCommand();

            // Created once as this concrete type; UpdateSearchBarVM and UpdateItemsImplAsync cast
            // SearchBarVM back to it without checking.
            SearchBarVM = new HoursAndCostListSearchBarViewModel();

            CreateAbsenceCommand = new CustomCommand(CreateAbsenceCommandHandler);
            ShowHoursReportCommand = new CustomCommand(ShowHoursReportCommandHandler);

            // Read once here; every list item built in UpdateItemsImplAsync is given this Id.
            _machineOwner = settingsManager.GetMachineOwner();
        }

        private async Task ShowHoursReportCommandHandler()
        {
            await Navigation.NavigateToAsync<HoursSummaryReportViewModel, HoursSummaryReportViewModel.NavigationData>(
                new HoursSummaryReportViewModel.NavigationData(0));
        }

        private async Task CreateAbsenceCommandHandler()
        {
            // Creating a new absence opens the absence detail page in Add mode with no existing
            // entry.
            await Navigation.NavigateToAsync<AbsenceDetailViewModel, AbsenceDetailViewModel.NavigationData>(
                new AbsenceDetailViewModel.NavigationData(ViewMode.Add));
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            // The list is loaded only after base initialization has finished, and
            // InvalidatePageMenu runs after the load.
            await UpdateItemsAsync(false);
            InvalidatePageMenu();
        }

        protected override async Task ProcessDatabaseChanges(List<DatabaseChange> changes)
        {
            // Reloads only when at least one entry in the affected-ids map has a non-empty
            // collection; a null map, or one holding only empty collections, leaves the list as it
            // is.
            var changedIds = _hoursChanges.GetAffectedIds();
            if (changedIds != null && changedIds.Any(x => x.Value.Any()))
            {
                await ProcessDatabaseChangesUpdateAllItems(changedIds);
            }
        }

        protected override Task UpdateItemsImplAsync()
        {
            AbsenceSearchParameters search = null;
            // Fetches every absence, sorted by the current sorting field and order; filtering
            // happens afterwards in memory through ApplySearch.
            var resultSpecialEntryForDays = _absenceManager.GetAllAbsences(GetSortingFieldId(), GetSortingOrder());

            // The pickers are rebuilt from the unfiltered set, so they list every employee and
            // salary code present, not just those left after the search.
            UpdateSearchBarVM(resultSpecialEntryForDays);

            // When search is not activated, search stays null and is passed as null to
            // ApplySearch.
            if (NavigationBarVM.SearchActivated)
            {
                var vm = (HoursAndCostListSearchBarViewModel)SearchBarVM;
                // UpdateSearchBarVM has just set both selections, falling back to the entry with
                // Id 0 when nothing else matched, so with no choice made both ids here are 0; the
                // long Ids are cast to int.
                search = new AbsenceSearchParameters
                {
                    EmployeeId = (int)vm.SelectedEmployee.Id,
                    SalaryCodeId = (int)vm.SelectedSalaryCode.Id,
                    ZeroQuantityOnly = vm.CheckboxStatus
                };
            }

            List<AbsenceModel> models = _absenceManager.ApplySearch(resultSpecialEntryForDays, search);

            // Items is replaced by a new collection rather than updated in place.
            Items = new ObservableCollection<AbsenceListItemViewModel>(
                models.Select(
                    model => new AbsenceListItemViewModel(this, model, _machineOwner.Id)));

            return Task.FromResult(false);
        }

        protected override List<SortingField> GetSortingFields()
        {
            // Built on the first call and cached in SortingFieldList; later calls return the same
            // list instance.
            if (SortingFieldList == null)
            {
                SortingFieldList = new List<SortingField>
                {
                    new SortingField(SortingFieldId.AbsenceList_Date, SharedStrings.HoursAndCost_Date),
                    new SortingField(SortingFieldId.AbsenceList_CostElementName, SharedStrings.HoursAndCost_CostElementName),
                    new SortingField(SortingFieldId.AbsenceList_EmployeeName, SharedStrings.HoursAndCost_EmployeeName),
                };
            }

            return SortingFieldList;
        }

        protected override List<FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId, SortingOrder direction)
        {
            var returnDescriptors = new List<FieldDescriptor>();

            // Maps each sorting id to the property name used for ordering; an id not listed here
            // yields an empty descriptor list.
            switch (sortingId)
            {
                case SortingFieldId.AbsenceList_Date:
                    returnDescriptors.Add(new FieldDescriptor("Date", direction));
                    break;
                case SortingFieldId.AbsenceList_CostElementName:
                    returnDescriptors.Add(new FieldDescriptor("CostElementName", direction));
                    break;
                case SortingFieldId.AbsenceList_EmployeeName:
                    returnDescriptors.Add(new FieldDescriptor("EmployeeName", direction));
                    break;
            }

            return returnDescriptors;
        }

        protected override MenuParameters GetListItemMenuParameters(AbsenceListItemViewModel listItemViewModel)
        {
            // Every item gets the same context menu, whatever its content.
            return new MenuParameters(MenuId.AbsenceListItemContextMenu, true);
        }

        protected override async Task ProcessItemTappedAsync(AbsenceListItemViewModel model)
        {
            await base.ProcessItemTappedAsync(model);
            // A tap opens the hours-and-costs details page in Edit mode for the item's OrderId and
            // Id, not the absence detail page used for creating.
            var absenceParameters =
                new HoursAndCostDetailsParams(ViewMode.Edit, model.OrderId, model.Id, true);
            await Navigation.NavigateToAsync<HoursAndCostDetailsViewModel, HoursAndCostDetailsParams>(absenceParameters);
        }

        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, AbsenceListItemViewModel model)
        {
            await base.ProcessListItemMenuAsync(menuItem, model);

            switch (menuItem.MenuId)
            {
                case MenuItemModelId.AbsenceListItemCopy:
                    // Copy opens the same details page in Copy mode with the same OrderId and Id.
                    var copyNavigationData = new HoursAndCostDetailsParams(ViewMode.Copy, model.OrderId, model.Id, true);
                    await Navigation.NavigateToAsync<HoursAndCostDetailsViewModel, HoursAndCostDetailsParams>(copyNavigationData);
                    break;

                case MenuItemModelId.AbsenceListItemDelete:
                    // Nothing is deleted unless the user confirms; the entry is deleted through
                    // the manager first, then removed from the displayed list.
                    if (await Dialog.ShowMessage(SharedStrings.Message_DeleteEntry, null, SharedStrings.Common_OK,
                        SharedStrings.Common_Cancel))
                    {
                        _hoursAndCostsManager.Delete(model.Id);
                        await RemoveItem(model);
                    }

                    break;
            }
        }

        protected override int GetTotalItemsCount()
        {
            // Counts the full absence set rather than the filtered Items, so entries hidden by an
            // active search are included.
            var resultSpecialEntryForDays = _absenceManager.GetAllAbsences(GetSortingFieldId(), GetSortingOrder());
            return resultSpecialEntryForDays.Count();
        }

        private void UpdateSearchBarVM(IEnumerable<VHoursAndCostsList> items)
        {
            var vm = (HoursAndCostListSearchBarViewModel)SearchBarVM;
            // Id 0 marks the "all" entry in both pickers; a missing selection is treated as that
            // entry.
            var defaultId = 0;

            long selectedEmployeeId = defaultId;
            if (vm.SelectedEmployee != null)
            {
                selectedEmployeeId = vm.SelectedEmployee.Id;
            }

            long selectedSalaryCodeId = defaultId;
            if (vm.SelectedSalaryCode != null)
            {
                selectedSalaryCodeId = vm.SelectedSalaryCode.Id;
            }

            var anyItem = new PickerItemModel(defaultId, SharedStrings.HoursAndCostSearch_AllParticipants);
            var employeeSource = new List<PickerItemModel> { anyItem };

            // One entry per distinct IdAns, labelled with the Navn of the first row in that group;
            // rows with IdAns 5, 5 and 7 give entries 5 and 7 after the "all" entry.
            employeeSource.AddRange(items
                .GroupBy(i => i.IdAns)
                .Select(a => new PickerItemModel((long)a.Key, a.Select(t => t.Navn).First()))
            );

            // The list is replaced only when its contents differ under PickerItemModelComparer, so
            // an unchanged source keeps the existing list instance bound to the picker.
            if (vm.Employees == null || !vm.Employees.SequenceEqual(employeeSource, new PickerItemModelComparer()))
            {
                vm.Employees = employeeSource;
            }

            // Keeps the previous selection if its Id is still present; otherwise it falls back to
            // the "all" entry, e.g. an employee whose last absence was deleted reverts to Id 0.
            var selectedEmployee = vm.Employees.FirstOrDefault(e => e.Id == selectedEmployeeId);
            vm.SelectedEmployee = selectedEmployee ?? vm.Employees.FirstOrDefault(e => e.Id == defaultId);

            anyItem = new PickerItemModel(defaultId, SharedStrings.HoursAndCostSearch_AllCostElements);
            var salaryCodeSource = new List<PickerItemModel> { anyItem };

            // Same grouping for salary codes, by Idlonn, labelled with the first row's
            // Beskrivelse.
            salaryCodeSource.AddRange(items
                .GroupBy(i => i.Idlonn)
                .Select(e => new PickerItemModel((long)e.Key, e.Select(t => t.Beskrivelse).First()))
            );

            if (vm.SalaryCodes == null || !vm.SalaryCodes.SequenceEqual(salaryCodeSource, new PickerItemModelComparer()))
            {
                vm.SalaryCodes = salaryCodeSource;
            }

            var selectedSalaryCode = vm.SalaryCodes.FirstOrDefault(s => s.Id == selectedSalaryCodeId);
            // First cannot fail here, because SalaryCodes either is the new source or equals it,
            // and both begin with the Id 0 entry.
            vm.SelectedSalaryCode = selectedSalaryCode ?? vm.SalaryCodes.First(s => s.Id == defaultId);
        }

        protected override AbsenceListItemViewModel GetUpdatedModelByKey(int key)
        {
            return null;
        }
    }
}
