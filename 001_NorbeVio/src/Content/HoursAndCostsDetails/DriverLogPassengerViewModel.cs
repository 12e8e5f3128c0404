/*
 * Lets the user edit a list of passengers and their distances, read from and written back to a
 * serialized string in the navigation parameters. OnInitializeAsync parses Context.PassengerListKm
 * into PassengerViewModel rows that all share RemovePassengerCommand, and AddPassenger appends a
 * row built from the PassengerName and PassengerKilometers inputs. Applying serializes the
 * remaining rows as name/distance pairs and navigates back with them and their count; cancelling
 * navigates back with no result.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Content.SharedListItems;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.HoursAndCostsDetails
{
    public class DriverLogPassengerViewModel : ContentViewModel<DriverLogPassengerParams>
    {
        /// <summary>
        /// Loaded from the context in OnInitializeAsync; it decides whether rows can be removed.
        /// </summary>
        public bool IsEnabledGeneral { get; private set; }

        public double Amount { get; set; }

        public string MilageUnitText { get; set; }

        public ObservableCollection<PassengerViewModel> Passengers { get; private set; }


        private string _passengerName;
        public string PassengerName
        {
            get => _passengerName;
            set
            {
                // The add command needs a non-empty name, so its enabled state is re-checked
                // whenever the name changes.
                if (SetField(ref _passengerName, value))
                {
                    AddPassengerCommand.RaiseCanExecuteChanged();
                }
            }
        }

        private double _passengerKilometers;
        public double PassengerKilometers
        {
            get => _passengerKilometers;
            set
            {
                if (SetField(ref _passengerKilometers, value))
                {
                    AddPassengerCommand.RaiseCanExecuteChanged();
                }
            }
        }


        #region CancelCommand
        public ICommand CancelCommand { get; }
        #endregion


        #region ApplyCommand
        public ICommand ApplyPassengerCommand { get; }
        #endregion


        #region RemovePassengerCommand
        public ICommand RemovePassengerCommand { get; }
        #endregion


        #region AddPassengerCommand
        public ICommand AddPassengerCommand { get; }
        #endregion


        public DriverLogPassengerViewModel()
        {
            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());
            ApplyPassengerCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync(ApplyPassengerFields()));
            RemovePassengerCommand = new CustomCommand(passenger =>
            {
                // Each row gets this same command in its constructor, so the row passes itself as
                // the parameter and removes itself.
                Passengers.Remove(passenger as PassengerViewModel);

                return Task.CompletedTask;
            }, canExecute => IsEnabledGeneral);

            // A negative distance passes this check; only zero is rejected.
            AddPassengerCommand = new CustomCommand(AddPassenger, () => !string.IsNullOrEmpty(PassengerName) && PassengerKilometers != 0d);
        }


        protected override Task OnInitializeAsync()
        {
            Passengers = GetPassengers(Context.PassengerListKm);
            Amount = Context.Amount;
            MilageUnitText = Context.MilageUnitText;
            IsEnabledGeneral = Context.IsEnabledGeneral;

            // Pre-fills the new passenger's distance with the trip amount; an amount of 42 puts 42
            // in the input.
            PassengerKilometers = Amount;

            OnPropertyChanged(nameof(Passengers));
            OnPropertyChanged(nameof(Amount));
            OnPropertyChanged(nameof(MilageUnitText));
            OnPropertyChanged(nameof(IsEnabledGeneral));

            // IsEnabledGeneral was only just loaded, so the remove command's enabled state must be
            // re-evaluated.
            RemovePassengerCommand.RaiseCanExecuteChanged();

            return Task.FromResult(false);
        }

        ObservableCollection<PassengerViewModel> GetPassengers(string blob)
        {
            var passengers = new ObservableCollection<PassengerViewModel>();

            var parsedBlob = BlobParser.ParseBlob(blob, false);

            foreach (var passenger in parsedBlob)
            {
                // Element 0 of each parsed entry is the name and element 1 the distance; a
                // distance that can't be parsed becomes 0.
                passengers.Add(new PassengerViewModel(Context.MilageUnitText, passenger[0], NumberHelper.GetDouble(passenger[1]).GetValueOrDefault(), RemovePassengerCommand));
            }

            return passengers;
        }

        Task AddPassenger()
        {
            Passengers.Add(new PassengerViewModel(Context.MilageUnitText, PassengerName, PassengerKilometers, RemovePassengerCommand));
            // Only the name is cleared, so the distance carries over and adding stays disabled
            // until a new name is typed.
            PassengerName = string.Empty;
            OnPropertyChanged(nameof(PassengerName));

            return Task.CompletedTask;
        }

        DriverLogPassengerParams ApplyPassengerFields()
        {
            return new DriverLogPassengerParams
            {
                PassengerListKm = SerializePassengers(Passengers),
                PassengerCount = Passengers.Count
            };
        }

        string SerializePassengers(ObservableCollection<PassengerViewModel> passengers)
        {
            int i = 0;
            string[][] passengerList = new string[passengers.Count][];

            foreach (PassengerViewModel passenger in passengers)
            {
                // Writes name then distance, the same order GetPassengers reads; the distance uses
                // the current culture's number format.
                passengerList[i] = new string[] { passenger.Name, passenger.Kilometers.ToString() };
                i++;
            }

            return BlobParser.SaveArrayToString(passengerList, false);
        }
    }
}
