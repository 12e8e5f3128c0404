/*
 * Edits three optional trip costs (parking, toll road and ferry), each an amount with a chosen
 * salary code, and returns the edited values to the page that opened it. The caller supplies a
 * NavigationData, reached here as Context, with the current amounts, the salary code lists and the
 * selected code ids. OnInitializeAsync copies each section whose code list is non-empty into
 * bindable properties and marks that section visible. Submit gathers the three amounts and
 * selections and navigates back with a Result, while Cancel navigates back without one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Content.SharedListItems;
using NorbeVio.Controls;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.TravelLog;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.HoursAndCostsDetails
{
    public class OtherCostsViewModel : ContentViewModel<OtherCostsViewModel.NavigationData>
    {
        /// <summary>
        /// Each visibility flag is set to true only in OnInitializeAsync when its section has
        /// codes, and nothing sets it back to false.
        /// </summary>
        private bool _isParkingVisible;
        private bool _isTollRoadVisible;
        private bool _isFerryVisible;
        /// <summary>
        /// A section's code collection stays null when its context list is empty, so bindings for a
        /// hidden section see null.
        /// </summary>
        private ObservableCollection<SalaryCodeViewModel> _parkingSalaryCodes;
        private SalaryCodeViewModel _selectedParkingSalaryCode;
        private ObservableCollection<SalaryCodeViewModel> _tollRoadSalaryCodes;
        private SalaryCodeViewModel _selectedTollRoadSalaryCode;
        private ObservableCollection<SalaryCodeViewModel> _ferrySalaryCodes;
        private SalaryCodeViewModel _selectedFerrySalaryCode;
        /// <summary>
        /// The amounts start at 0 and are loaded from Context only for sections that have codes. A
        /// hidden section therefore returns 0 in the Result, even if Context held another amount
        /// for it.
        /// </summary>
        private double _parkingAmount;
        private double _tollRoadAmount;
        private double _ferryAmount;

        #region Properties

        public bool IsParkingVisible
        {
            get => _isParkingVisible;
            private set => SetField(ref _isParkingVisible, value);
        }

        public bool IsTollRoadVisible
        {
            get => _isTollRoadVisible;
            private set => SetField(ref _isTollRoadVisible, value);
        }

        public bool IsFerryVisible
        {
            get => _isFerryVisible;
            private set => SetField(ref _isFerryVisible, value);
        }

        public ObservableCollection<SalaryCodeViewModel> ParkingSalaryCodes
        {
            get => _parkingSalaryCodes;
            private set => SetField(ref _parkingSalaryCodes, value);
        }

        /// <summary>
        /// The setter is public so the view can write the user's choice. A null selection is turned
        /// into SalaryCodeViewModel.None's id in SaveAsync.
        /// </summary>
        public SalaryCodeViewModel SelectedParkingSalaryCode
        {
            get => _selectedParkingSalaryCode;
            set => SetField(ref _selectedParkingSalaryCode, value);
        }

        public ObservableCollection<SalaryCodeViewModel> TollRoadSalaryCodes
        {
            get => _tollRoadSalaryCodes;
            private set => SetField(ref _tollRoadSalaryCodes, value);
        }

        public SalaryCodeViewModel SelectedTollRoadSalaryCode
        {
            get => _selectedTollRoadSalaryCode;
            set => SetField(ref _selectedTollRoadSalaryCode, value);
        }

        public ObservableCollection<SalaryCodeViewModel> FerrySalaryCodes
        {
            get => _ferrySalaryCodes;
            private set => SetField(ref _ferrySalaryCodes, value);
        }

        public SalaryCodeViewModel SelectedFerrySalaryCode
        {
            get => _selectedFerrySalaryCode;
            set => SetField(ref _selectedFerrySalaryCode, value);
        }

        /// <summary>
        /// No sign or range check is made here, so whatever the view writes goes into the Result
        /// unchanged.
        /// </summary>
        public double ParkingAmount
        {
            get => _parkingAmount;
            set => SetField(ref _parkingAmount, value);
        }

        public double TollRoadAmount
        {
            get => _tollRoadAmount;
            set => SetField(ref _tollRoadAmount, value);
        }

        public double FerryAmount
        {
            get => _ferryAmount;
            set => SetField(ref _ferryAmount, value);
        }

        public CustomCommand CancelCommand { get; }
        public CustomCommand SubmitCommand { get; }

        /// <summary>
        /// Names the SalaryCodeViewModel properties to show for a salary code, BackofficeId and
        /// Name, each with a localized label.
        /// </summary>
        public List<FieldDescriptor> SalaryCodeFieldDescriptors { get; }

        #endregion

        public OtherCostsViewModel()
        {
            SalaryCodeFieldDescriptors = new List<FieldDescriptor>
            {
                new FieldDescriptor(nameof(SalaryCodeViewModel.BackofficeId), SharedStrings.HoursAndCost_CostElementId),
                new FieldDescriptor(nameof(SalaryCodeViewModel.Name), SharedStrings.HoursAndCost_CostElementName),
            };

            // Navigates back without an argument, so the caller gets no Result and any edits are
            // dropped.
            CancelCommand = new CustomCommand(async () =>
            {
                await Navigation.NavigateBackAsync();
            });

            SubmitCommand = new CustomCommand(async () =>
            {
                await SaveAsync();
            });
        }

        /// <summary>
        /// The three blocks run independently and each calls Any() on its list, so NavigationData
        /// must hold non-null lists. For example, with parking codes of ids 3 and 7 and
        /// SelectedParkingSalaryCodeId 7, the code with id 7 becomes selected. With id 5 nothing
        /// matches, so the selection stays null.
        /// </summary>
        protected override Task OnInitializeAsync()
        {
            if (Context.ParkingSalaryCodes.Any())
            {
                // The collection is new, but its items are the same SalaryCodeViewModel objects
                // that are in the context list.
                ParkingSalaryCodes = new ObservableCollection<SalaryCodeViewModel>(Context.ParkingSalaryCodes);
                SelectedParkingSalaryCode = ParkingSalaryCodes
                    .FirstOrDefault(x => x.Id == Context.SelectedParkingSalaryCodeId);
                ParkingAmount = Context.ParkingAmount;
                // This is set only after the list, selection and amount are filled, so the section
                // appears with its data already in place.
                IsParkingVisible = true;
            }

            if (Context.TollRoadSalaryCodes.Any())
            {
                TollRoadSalaryCodes = new ObservableCollection<SalaryCodeViewModel>(Context.TollRoadSalaryCodes);
                SelectedTollRoadSalaryCode = TollRoadSalaryCodes
                    .FirstOrDefault(x => x.Id == Context.SelectedTollRoadSalaryCodeId);
                TollRoadAmount = Context.TollRoadAmount;
                IsTollRoadVisible = true;
            }

            if (Context.FerrySalaryCodes.Any())
            {
                FerrySalaryCodes = new ObservableCollection<SalaryCodeViewModel>(Context.FerrySalaryCodes);
                SelectedFerrySalaryCode = FerrySalaryCodes
                    .FirstOrDefault(x => x.Id == Context.SelectedFerrySalaryCodeId);
                FerryAmount = Context.FerryAmount;
                IsFerryVisible = true;
            }

            // All the work above is synchronous, so an already-completed task is returned.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Reads the current amounts and selections when Submit runs and passes them back through
        /// navigation.
        /// </summary>
        private async Task SaveAsync()
        {
            // A null selection falls back to SalaryCodeViewModel.None's id. For example, if no
            // ferry code was picked, or the ferry section was hidden, the Result carries None.Id
            // for ferry.
            var selectedParkingSalaryCodeId = SelectedParkingSalaryCode?.Id ?? SalaryCodeViewModel.None.Id;
            var selectedTollRoadSalaryCodeId = SelectedTollRoadSalaryCode?.Id ?? SalaryCodeViewModel.None.Id;
            var selectedFerrySalaryCodeId = SelectedFerrySalaryCode?.Id ?? SalaryCodeViewModel.None.Id;

            // Passing the Result to NavigateBackAsync is how the opening page receives the edited
            // values.
            await Navigation.NavigateBackAsync(new Result(
                ParkingAmount,
                TollRoadAmount,
                FerryAmount,
                selectedParkingSalaryCodeId,
                selectedTollRoadSalaryCodeId,
                selectedFerrySalaryCodeId));
        }

        #region NavigationData

        /// <summary>
        /// Holds the input given to this view model when it is opened. Only the amounts, the code
        /// lists and the selected ids are read here.
        /// </summary>
        public class NavigationData
        {
            /// <summary>
            /// Stores every argument as given, without copying or checking it. The lists are
            /// therefore shared with the caller, and a null list would make OnInitializeAsync fail.
            /// </summary>
            public NavigationData(
                Ordre orderEntity,
                int employeeId,
                IEnumerable<TravelLogTrip> trips,
                double parkingAmount,
                double tollRoadAmount,
                double ferryAmount,
                List<SalaryCodeViewModel> parkingSalaryCodes,
                List<SalaryCodeViewModel> tollRoadSalaryCodes,
                List<SalaryCodeViewModel> ferrySalaryCodes,
                int selectedParkingSalaryCodeId,
                int selectedTollRoadSalaryCodeId,
                int selectedFerrySalaryCodeId)
            {
                OrderEntity = orderEntity;
                EmployeeId = employeeId;
                Trips = trips;
                ParkingAmount = parkingAmount;
                TollRoadAmount = tollRoadAmount;
                FerryAmount = ferryAmount;
                ParkingSalaryCodes = parkingSalaryCodes;
                TollRoadSalaryCodes = tollRoadSalaryCodes;
                FerrySalaryCodes = ferrySalaryCodes;
                SelectedParkingSalaryCodeId = selectedParkingSalaryCodeId;
                SelectedTollRoadSalaryCodeId = selectedTollRoadSalaryCodeId;
                SelectedFerrySalaryCodeId = selectedFerrySalaryCodeId;
            }

            public Ordre OrderEntity { get; }
            public int EmployeeId { get; }
            public IEnumerable<TravelLogTrip> Trips { get; }

            public double ParkingAmount { get; }
            public double TollRoadAmount { get; }
            public double FerryAmount { get; }

            public List<SalaryCodeViewModel> ParkingSalaryCodes { get; }
            public List<SalaryCodeViewModel> TollRoadSalaryCodes { get; }
            public List<SalaryCodeViewModel> FerrySalaryCodes { get; }

            public int SelectedParkingSalaryCodeId { get; }
            public int SelectedTollRoadSalaryCodeId { get; }
            public int SelectedFerrySalaryCodeId { get; }
        }

        #endregion

        #region Result

        /// <summary>
        /// Holds the output returned on Submit. Each id is either the selected code's id or
        /// SalaryCodeViewModel.None's id, and the amounts are the values the properties held when
        /// Submit ran.
        /// </summary>
        public class Result
        {
            /// <summary>
            /// The order of the parameters matches the call in SaveAsync: the three amounts come
            /// first, then the three ids, each group in the order parking, toll road, ferry.
            /// </summary>
            public Result(double parkingAmount,
                double tollRoadAmount,
                double ferryAmount,
                int selectedParkingSalaryCodeId,
                int selectedTollRoadSalaryCodeId,
                int selectedFerrySalaryCodeId)
            {
                ParkingAmount = parkingAmount;
                TollRoadAmount = tollRoadAmount;
                FerryAmount = ferryAmount;
                SelectedParkingSalaryCodeId = selectedParkingSalaryCodeId;
                SelectedTollRoadSalaryCodeId = selectedTollRoadSalaryCodeId;
                SelectedFerrySalaryCodeId = selectedFerrySalaryCodeId;
            }

            public double ParkingAmount { get; }
            public double TollRoadAmount { get; }
            public double FerryAmount { get; }

            public int SelectedParkingSalaryCodeId { get; }
            public int SelectedTollRoadSalaryCodeId { get; }
            public int SelectedFerrySalaryCodeId { get; }
        }

        #endregion
    }
}
