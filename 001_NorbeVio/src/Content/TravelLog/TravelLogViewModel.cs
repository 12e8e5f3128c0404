/*
 * Loads travel-log trips from the travel log manager and shows them as a checkable list. Each trip
 * is wrapped in an item view model that is linked to its chronological neighbours. The list offers
 * three actions: assign the checked trips, combine adjacent checked trips, or use the checked
 * trips for an order's hours-and-costs screen. The navigation context's driverless flag and order
 * id decide which action buttons can appear and whether "use" asks for an order. Button visibility
 * is computed on demand, so it must be re-raised after checked state or items change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.HoursAndCostsDetails;
using NorbeVio.Content.OrderList;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models.TravelLog;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using Newtonsoft.Json;

namespace NorbeVio.Content.TravelLog
{
    [MasterViewModel]
    public class TravelLogViewModel : ListViewModel<TravelLogItemViewModel, TravelLogViewModel.NavigationData>
    {
        //fields
        [JsonIgnore]
        private readonly ISalaryCodeManager _salaryCodeManager;
        [JsonIgnore]
        private readonly ITravelLogManager _travelLogManager;
        [JsonIgnore]
        private readonly IOrderManager _orderManager;
        [JsonIgnore]
        private readonly IChecklistManager _checklistManager;

        /// <summary>
        /// Copied from the navigation context during initialization. When set, the Use action skips
        /// the order picker, and IsOrderLocked consults this order.
        /// </summary>
        private int? _orderId;

        //properties

        public override SearchBarViewModelBase SearchBarVM { get; }
        /// <summary>
        /// Set from the search bar toggle and passed to GetTripsAsync on the next load. Changing it
        /// does not reload the list by itself.
        /// </summary>
        public bool TripsWithoutPurpose { get; set; }

        public TravelLogViewModel(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager, ITravelLogManager travelLogManager, 
            ISalaryCodeManager salaryCodeManager, IOrderManager orderManager, IChecklistManager checklistManager) 
            : base(sharedPreferences, menuController, settingsManager)
        {
            _travelLogManager = travelLogManager;
            _salaryCodeManager = salaryCodeManager;
            _orderManager = orderManager;
            _checklistManager = checklistManager;

            var currentSearchBar = new TravelLogSearchBarViewModel();
            SearchBarVM = currentSearchBar;
            // The handler is attached to a search bar created here, so the subscription lives as
            // long as this view model.
            currentSearchBar.ShowTripsWithoutPurouseChanged += async (sender, model) => await CurrentSearchBar_ShowTripsWithoutPurouseChangedAsync(model);

            UseCommand = new CustomCommand(async () => await ExecuteUseCommand());
            CombineCommand = new CustomCommand(async () => await ExecuteCombineCommand());
            AssignCommand = new CustomCommand(async () => await ExecuteAssignCommand());
        }

        /// <summary>
        /// Only stores the flag and returns an already completed task.
        /// </summary>
        private Task CurrentSearchBar_ShowTripsWithoutPurouseChangedAsync(EventArgs<bool> e)
        {
            TripsWithoutPurpose = e.Value;
            return Task.FromResult(false);
        }

        //ContentViewModel implementation

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            // The context is only available at initialization, not in the constructor, so the
            // order id is captured here.
            _orderId = Context.OrderId;

            await UpdateItemsAsync(false);

            // Visibility depends on Context, _orderId and the loaded Items, so it is raised only
            // once all three are set.
            OnPropertyChanged(nameof(DriverlessMode));
            OnPropertyChanged(nameof(AssignButtonIsVisible));
            OnPropertyChanged(nameof(UseButtonIsVisible));
            OnPropertyChanged(nameof(CombineButtonIsVisible));
        }

        private async Task ExecuteAssignCommand()
        {
            try
            {
                IsBusy = true;

                await CloseDetailsScreen();

                // The lazy query is enumerated while awaiting, and trips are assigned one at a
                // time in list order.
                var trips = Items.Where(trip => trip.IsChecked);
                foreach (var trip in trips)
                {
                    await TravelLogHelper.AssignTrip(_travelLogManager, trip.TripModel, false);
                }

                // IsBusy is reset before LoadItems because GetTravelLogItemsAsync sets and clears
                // it itself. If an exception is thrown, the catch block resets it.
                IsBusy = false;

                // Rebuilds Items from the manager so assigned trips show their new state.
                await LoadItems();

                OnPropertyChanged(nameof(AssignButtonIsVisible));
            }
            catch (Exception e)
            {
                IsBusy = false;
                await this.HandleExceptionAsync(e);
            }
        }

        /// <summary>
        /// Closes a details popup by finding the first TravelLogMainViewModel in the stack and
        /// asking the screen just below it to navigate back. For a stack [List, Main], Main is at
        /// index 1, so index 0 navigates back. If Main sits at index 0, or is not in the stack,
        /// nothing happens.
        /// </summary>
        private async Task CloseDetailsScreen()
        {
            //close details popup if popup is present
            var upperScreen = Navigation.NavigationStack.FirstOrDefault(item => item is TravelLogMainViewModel);
            if (upperScreen != null)
            {
                var screenBeforeIndex = Navigation.NavigationStack.IndexOf(upperScreen);
                if (screenBeforeIndex > 0)
                {
                    await Navigation.NavigationStack.ElementAt(--screenBeforeIndex).Navigation.NavigateBackAsync();
                }
            }
        }

        private async Task ExecuteCombineCommand()
        {
            try
            {
                await CloseDetailsScreen();

                // Ids are collected before the busy flag is raised. The manager receives them in
                // current display order.
                List<long> tripIds = Items.Where(itemViewModel => itemViewModel.IsChecked).Select(tripItem => tripItem.TripModel.Id).ToList();

                IsBusy = true;
                await _travelLogManager.CombineTripsAsync(tripIds);
                IsBusy = false;
            }

            catch (Exception e)
            {
                await this.HandleExceptionAsync(e);
            }

            // Runs whether combining succeeded or threw, so the list always reflects the manager's
            // state afterwards.
            await LoadItems();

            OnPropertyChanged(nameof(CombineButtonIsVisible));
            OnPropertyChanged(nameof(UseButtonIsVisible));
        }

        private async Task ExecuteUseCommand()
        {
            await CloseDetailsScreen();

            
            // A screen opened for a specific order uses that order directly instead of showing the
            // order picker.
            if (_orderId != null)
            {
                await PickedOrderChanged(_orderId.Value);
                return;
            }

            // The picker calls PickedOrderChanged with the chosen order id.
            var navigationData = OrderListViewModel.NavigationData.PickerMode(PickedOrderChanged, false, false);
            await Dialog.ShowPopupAsync<OrderListViewModel, OrderListViewModel.NavigationData>(navigationData, PopupStyles.FullModal(), true);
        }

        private async Task PickedOrderChanged(int pickedOrderId)
        {
            // The checked trips are captured when the order is picked and passed as models to the
            // hours-and-costs screen.
            var selectedTrips = Items.Where(itemViewModel => itemViewModel.IsChecked)
                                       .Select(tripItem => tripItem.TripModel)
                                       .ToList();

            var navigationData = new HoursAndCostDetailsParams(ViewMode.GpsTravelLog, orderId: pickedOrderId, travelLogTrips: selectedTrips);

            await Navigation.NavigateToAsync<HoursAndCostDetailsViewModel, HoursAndCostDetailsParams>(navigationData);
        }

        /// <summary>
        /// Runs on the main thread because it mutates Items and item properties bound to the UI.
        /// </summary>
        public void CheckedTripsUsed()
        {
            ThreadHelper.BeginInvokeOnMainThread(() =>
            {
                // When used trips stay visible, checked trips are unchecked, flagged as used and
                // redrawn in place. Otherwise they are removed from the list.
                if (SharedPreferences.TravelLogShowsUsedTrips)
                {
                    foreach (TravelLogItemViewModel item in Items)
                    {
                        if (item.IsChecked)
                        {
                            item.IsChecked = false;
                            item.IsUsed = true;
                            item.RaiseAllPropertiesChanged();
                            ListViewItemUpdater.RefreshListViewItem(item);
                        }
                    }
                }
                else
                {
                    Items.Where(itemViewModel => itemViewModel.IsChecked).ToList().ForEach(async item => await RemoveItem(item)); 
                }

                //refresh properties
                OnPropertyChanged(nameof(AssignButtonIsVisible));
                OnPropertyChanged(nameof(UseButtonIsVisible));
                OnPropertyChanged(nameof(CombineButtonIsVisible));
            });
        }

        public bool AssignButtonIsVisible
        {
            get
            {
                // Assign is offered only in driverless mode, and only when at least one trip is
                // checked.
                if (DriverlessMode && Items != null)
                {
                    return Items.Any(tripViewModel => tripViewModel.IsChecked);
                }
                return false;
            }
        }
        public bool UseButtonIsVisible
        {
            get
            {
                if (!DriverlessMode && Items != null)
                {
                    //show use button IF there is at least one trip selected && none of the selected trips has "failed to mark as used" status
                    if (Items.Any(tripViewModel => tripViewModel.IsChecked) &&
                        !Items.Any(tripViewModel => tripViewModel.IsChecked && SharedPreferences.TraveLogTripsFailedToMarkAsUsed.IndexOf(tripViewModel.TripModel.Id) != -1)
                        && _salaryCodeManager.SalaryCodeExistsWithTravelLog())
                    {
                        return !IsOrderLocked;
                    }
                }
                return false;
            }
        }
        public bool CombineButtonIsVisible { get => GetCombineButtonIsVisible(); }

        public ICommand CombineCommand { get; }
        public ICommand UseCommand { get; }
        public ICommand AssignCommand { get; }
        public bool DriverlessMode => Context != null && Context.IsDriveless;

        /// <summary>
        /// False whenever no order id was given. Otherwise the order counts as locked if the order
        /// manager reports it locked or its checklist has unfinished mandatory points.
        /// </summary>
        private bool IsOrderLocked => _orderId != null && (_orderManager.IsOrderLocked(_orderId.Value) || _checklistManager.OrderHasUnfinishedMandatoryPoints(_orderId.Value));

        protected override async Task UpdateItemsImplAsync()
        {
            await LoadItems();
        }


        private async Task<IEnumerable<TravelLogItemViewModel>> GetTravelLogItemsAsync()
        {
            IsBusy = true;
            List<TravelLogItemViewModel> items = new List<TravelLogItemViewModel>();

            // Sorted ascending by StartTime, so array index order is chronological and the
            // neighbour links below follow time.
            var itemsList = (await _travelLogManager.GetTripsAsync(TripsWithoutPurpose, Context != null && Context.IsDriveless))
                            .OrderBy(item => item.StartTime).ToArray();

            for (int i = 0; i < itemsList.Length; i++)
            {
                items.Add(new TravelLogItemViewModel(Navigation, i, this, itemsList[i], Context != null && Context.IsDriveless, _travelLogManager));
            }

            // Links are made before used trips are filtered out, so a trip's neighbour can be a
            // hidden item. With three trips, items[0] has no previous item and items[2] has no
            // next item.
            for (int i = 0; i < itemsList.Length; i++)
            {
                items[i].PreviousItem = i == 0 ? null : items[i - 1];
                items[i].NextItem = i == itemsList.Length - 1 ? null : items[i + 1];
            }
            IsBusy = false;

            // Used trips are dropped only when the preference hides them.
            if (!SharedPreferences.TravelLogShowsUsedTrips)
            {
                items = items.Where(item => !item.IsUsed).ToList();
            }

            // Display order is newest day first, with trips ascending by time within each day.
            items = items.OrderByDescending(item => item.DayOfTrip).ThenBy(item => item.TimeOfTrip).ToList();
            return items;
        }

        public async Task LoadItems()
        {
            var items = await GetTravelLogItemsAsync();
            // Replaces the whole collection rather than updating it, so bindings see a new Items
            // instance.
            Items = new ObservableRangeCollection<TravelLogItemViewModel>(items);

            if (Items.Count == 0)
            {
                await Dialog.ShowToast(SharedStrings.TravelLog_NoTripsMessage);
            }

            UpdateTotalItemsCount(Items.Count);
            OnPropertyChanged(nameof(AssignButtonIsVisible));
        }

        protected override List<SortingField> GetSortingFields()
        {
            // Built once and cached in SortingFieldList. Time is the only sorting choice.
            return SortingFieldList ?? (SortingFieldList = new List<SortingField>
            { 
                new SortingField(SortingFieldId.Time, SharedStrings.EventListItem_Time), 
            });
        }

        protected override List<Controls.FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId, SortingOrder direction)
        {
            // No descriptors are returned, because ordering is done in GetTravelLogItemsAsync.
            return new List<Controls.FieldDescriptor>();
        }

        /// <summary>
        /// Combining requires at least two checked trips that form one unbroken chronological run.
        /// OrderBy is stable, and Items is already time-ascending within a day, so sorting by
        /// DayOfTrip yields chronological order. For A, B and C on one day, checking A and C fails
        /// because A's next item is B, not C. Checking A and B passes, since A.NextItem is B and
        /// B.PreviousItem is A.
        /// </summary>
        private bool GetCombineButtonIsVisible()
        {
            if (Context == null || DriverlessMode || Items == null)
                return false;

            var searchedTrips = Items.Where(viewModel => viewModel.IsChecked).OrderBy(x => x.DayOfTrip).ToList();

            //there must be at least 2 trips checked
            if (searchedTrips.Count >= 2)
            {
                //lowest trip can have upper trip selected
                //highest trip can have lower trip selected
                //all other trip must have upper and lower trip selected
                for (int i = 0; i < searchedTrips.Count; i++)
                {
                    var currentTrip = searchedTrips[i];

                    //a trip whose upper and lower trips are both not selected cannot be combined
                    if (currentTrip.HasNextItem && !currentTrip.NextItem.IsChecked && currentTrip.HasPreviousItem && !currentTrip.PreviousItem.IsChecked)
                    {
                        return false;
                    }

                    // Reference checks confirm that consecutive checked trips are direct
                    // neighbours, with no unchecked or hidden trip between them.
                    if (i > 0 && !ReferenceEquals(searchedTrips[i - 1], currentTrip.PreviousItem))
                    {
                        return false;
                    }

                    if (i + 1 < searchedTrips.Count && !ReferenceEquals(searchedTrips[i + 1], currentTrip.NextItem))
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The visibility properties are computed, so callers must invoke this after changing a
        /// trip's checked state for the buttons to update.
        /// </summary>
        public void InvalidateActionButtons()
        {
            OnPropertyChanged(nameof(AssignButtonIsVisible));
            OnPropertyChanged(nameof(UseButtonIsVisible));
            OnPropertyChanged(nameof(CombineButtonIsVisible));
        }

        protected override NorbeVio.Bll.Enums.SortingOrder DefaultSortingOrder
        {
            // The list's default sorting order is descending, matching the newest-day-first order
            // produced in GetTravelLogItemsAsync.
            get { return NorbeVio.Bll.Enums.SortingOrder.Descending; }
        }

        protected override string ListItemNamePlural
        {
            get { return SharedStrings.TravelLog_ListItemName_Pl; }
        }

        protected override string ListItemNameSingular
        {
            get { return SharedStrings.TravelLog_ListItemName_Si; }
        }

        protected override MenuParameters GetListItemMenuParameters(TravelLogItemViewModel itemViewModel)
        {
            // Per-item menus are not offered for travel-log items, so any request for them throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Passed as the navigation context. Its values are read once in OnInitializeAsync.
        /// </summary>
        public class NavigationData
        {
            public bool IsDriveless { get; }
            public int? OrderId { get; }

            /// <summary>
            /// orderId defaults to null, which leaves the Use action to pick an order through the
            /// order list popup.
            /// </summary>
            public NavigationData(bool isDriverless, int? orderId = null)
            {
                IsDriveless = isDriverless;
                OrderId = orderId;
            }
        }
    }
}
