/*
 * Backs a driver's-log edit screen by copying the caller's DriverLogMainParams into bindable
 * properties when it initializes, and letting the user edit them. Trailer and passenger details
 * are edited on separate screens: each one gets a params object whose SubmitCallback writes its
 * values back into this view model. Returning passenger results through ReactivateAsync does the
 * same. Saving is allowed only while a purpose is entered. It hands a new params object to the
 * caller's SubmitCallback and then navigates back.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Controls.Form;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Graphics = NorbeVio.Resource.Graphics;
using MileageUnits = NorbeVio.Bll.Enums.MileageUnit;

namespace NorbeVio.Content.HoursAndCostsDetails
{
    public class DriverLogMainViewModel : ContentViewModel<DriverLogMainParams>, IAcceptsResult<DriverLogPassengerParams>
    {
        /// <summary>
        /// Newtonsoft.Json leaves this field out when the view model is serialized.
        /// </summary>
        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;
        /// <summary>
        /// True while the purpose is null or empty, and the apply command's CanExecute reads it. It
        /// only changes through EvaluateIsDriversLogPurposeInvalid.
        /// </summary>
        private bool _isDriversLogPurposeInvalid;
        private IDictionarySupport _dictionarySupport;
        private double _amount;
        private bool _isEnabledGeneral;
        private bool _isDriverLogPrivateFieldsVisible;


        public bool IsDriversLogPurposeInvalid
        {
            get { return _isDriversLogPurposeInvalid; }
            set { this.SetField(ref _isDriversLogPurposeInvalid, value); }
        }

        /// <summary>
        /// Formats the localized passenger string with the current count. The
        /// DriversLogPassengerCount setter raises its change notification.
        /// </summary>
        public string PassengerText
        {
            get { return string.Format(SharedStrings.DriversLog_PassengerNumber, DriversLogPassengerCount); }
        }


        public IDictionarySupport DictionarySupport
        {
            get { return _dictionarySupport; }
            set { this.SetField(ref _dictionarySupport, value); }
        }

        public string PassengerImage
        {
            get {

                // Shows the finished icon only when at least one passenger is recorded. A count of
                // 0 or a negative count gives no image.
                return DriversLogPassengerCount > 0 ? Graphics.ListItem.ListItemOrderStatusIsFinished : null;
            }
        }
        public string TrailerImage
        {
            get {       
                
                // Shows the finished icon only when the trailer distance is above zero. It is
                // refreshed by the DriversLogTrailerKm and DriversLogPassengerListKm setters.
                return DriversLogTrailerKm > 0 ? Graphics.ListItem.ListItemOrderStatusIsFinished : null;
            }
        }

        public double Amount
        {
            get { return _amount; }
            set { this.SetField(ref _amount, value); }
        }

        public bool IsEnabledGeneral
        {
            get { return _isEnabledGeneral; }
            set { this.SetField(ref _isEnabledGeneral, value); }
        }

        public bool IsDriverLogPrivateFieldsVisible
        {
            get { return _isDriverLogPrivateFieldsVisible; }
            set { this.SetField(ref _isDriverLogPrivateFieldsVisible, value); }
        }
        public ObservableRangeCollection<string> DriversLogLastUsedPurposeList
        {
            get { return _driversLogLastUsedPurposeList; }
            set { this.SetField(ref _driversLogLastUsedPurposeList, value); }
        }
        /// <summary>
        /// Starts as an empty collection, so bindings have a list even when the context supplies
        /// none.
        /// </summary>
        private ObservableRangeCollection<string> _driversLogLastUsedPurposeList = new ObservableRangeCollection<string>();

        private string _driversLogPurpose;
        public string DriversLogPurpose
        {
            get { return _driversLogPurpose; }
            set
            {
                // Checks validity again and requery the apply command only when the value actually
                // changed. Otherwise the Save button would not enable or disable as the purpose is
                // typed or cleared.
                if (this.SetField(ref _driversLogPurpose, value))
                {
                    EvaluateIsDriversLogPurposeInvalid();
                    ApplyDriversLogCommand.RaiseCanExecuteChanged();
                }
            }
        }

        private string _driversLogFromAddress;
        public string DriversLogFromAddress
        {
            get { return _driversLogFromAddress; }
            set { this.SetField(ref _driversLogFromAddress, value); }
        }

        private string _driversLogToAddress;
        public string DriversLogToAddress
        {
            get { return _driversLogToAddress; }
            set { this.SetField(ref _driversLogToAddress, value); }
        }

        private double _driversLogBadRoadKm;
        public double DriversLogBadRoadKm
        {
            get { return _driversLogBadRoadKm; }
            set {
                this.SetField(ref _driversLogBadRoadKm, value);
            }
        }
        public string DriversLogBadRoadUnits
        {
            // Any mileage setting other than Miles, including kilometres and any other value,
            // shows the km label.
            get { return this._settingsManager.GetSettings().MileageUnit != MileageUnits.Miles ? SharedStrings.Common_Km : SharedStrings.Common_Miles; }
        }

        private string _driversLogComment;
        public string DriversLogComment
        {
            get { return _driversLogComment; }
            set { this.SetField(ref _driversLogComment, value); }
        }

        private int _driversLogPassengerCount;
        public int DriversLogPassengerCount
        {
            get { return _driversLogPassengerCount; }
            set {
                if (this.SetField(ref _driversLogPassengerCount, value))
                {
                    // Both derived properties depend on the count, so they are notified together
                    // with it.
                    OnPropertyChanged("PassengerImage");
                    OnPropertyChanged("PassengerText");
                }
            
            }
        }
        private string _driversLogPassengerListKm;
        public string DriversLogPassengerListKm
        {
            get { return _driversLogPassengerListKm; }
            set {
                if (this.SetField(ref _driversLogPassengerListKm, value))
                {
                    OnPropertyChanged("TrailerImage");
                }
            }    
               
        }


        private int _driversLogTrailer;
        public int DriversLogTrailer
        {
            get { return _driversLogTrailer; }
            set { this.SetField(ref _driversLogTrailer, value); }
        }

        private double _driversLogTrailerKm;
        public double DriversLogTrailerKm
        {
            get { return _driversLogTrailerKm; }
            set { if (this.SetField(ref _driversLogTrailerKm, value))
                {
                    OnPropertyChanged("TrailerImage");
                }
            }
        }

        private string _driversLogTrailerComment;
        public string DriversLogTrailerComment
        {
            get { return _driversLogTrailerComment; }
            set { this.SetField(ref _driversLogTrailerComment, value); }
        }

        private string _trailerComment;
        public string TrailerComment
        {
            get { return _trailerComment; }
            set { this.SetField(ref _trailerComment, value); }
        }

        private double _trailerKm;
        public double TrailerKm
        {
            get { return _trailerKm; }
            set { this.SetField(ref _trailerKm, value); }
        }

        /// <summary>
        /// The next two commands open the passenger and trailer screens. Each one passes a params
        /// object built from the current values.
        /// </summary>
        public ICommand OpenPassengerSublayout { get; }
        public ICommand OpenTrailerSublayout { get; }
        public ICommand ApplyDriversLogCommand { get; }
        public ICommand CancelCommand { get; }


        public DriverLogMainViewModel(ISettingsManager settingsManager)
        {
            _settingsManager = settingsManager;

            // Navigation comes from the base class, so it must already be set when this
            // constructor runs.
            DictionarySupport = new DictionarySupport(Navigation);

            CancelCommand = new CustomCommand(async () =>
            {
                await Navigation.NavigateBackAsync();
            });

            // Its CanExecute is re-checked only when RaiseCanExecuteChanged is called, which the
            // purpose setter and OnInitializeAsync do.
            ApplyDriversLogCommand = new CustomCommand(async () =>
            {
                await Save();
            },
            () => !IsDriversLogPurposeInvalid);

            OpenTrailerSublayout = new CustomCommand(async () =>
            {
                await Navigation.NavigateToAsync<DriverLogTrailerViewModel, DriverLogTrailerParams>(SetupTrailerFields());
            });
            OpenPassengerSublayout = new CustomCommand(async () =>
            {
                await Navigation.NavigateToAsync<DriverLogPassengerViewModel, DriverLogPassengerParams>(SetupPassengerFields());
            });
           
        }

        protected override Task OnInitializeAsync()
        {
            // The setters run their change logic here. For example, a PassengerCount of 2 sets
            // PassengerImage and PassengerText at once.
            Amount = Context.Amount;
            DriversLogBadRoadKm = Context.BadRoadKm;
            DriversLogComment = Context.Comment;
            DriversLogFromAddress = Context.FromAddress;
            DriversLogPassengerListKm = Context.PassengerListKm;
            DriversLogPassengerCount = Context.PassengerCount;
            DriversLogPurpose = Context.Purpose;
            DriversLogToAddress = Context.ToAddress;
            DriversLogTrailer = Context.Trailer;
            DriversLogTrailerComment = Context.TrailerComment;
            DriversLogTrailerKm = Context.TrailerKm;
            IsEnabledGeneral = Context.IsEnabledGeneral;
            IsDriverLogPrivateFieldsVisible = Context.IsDriverLogPrivateFieldsVisible;
            // A null list keeps the existing empty collection rather than replacing it with null.
            if (Context.DriversLogLastUsedPurposeList != null)
            {
                DriversLogLastUsedPurposeList = new ObservableRangeCollection<string>(Context.DriversLogLastUsedPurposeList);
            }
            // This is needed because the purpose setter skips validation when the value does not
            // change. For example, a null Context.Purpose equals the null field, so without this
            // call IsDriversLogPurposeInvalid would stay false and Save would be enabled with no
            // purpose.
            EvaluateIsDriversLogPurposeInvalid();
            ApplyDriversLogCommand.RaiseCanExecuteChanged();

            // Returns a completed task, because all of the initialization is synchronous.
            return Task.FromResult(false);
        }

        private void EvaluateIsDriversLogPurposeInvalid()
        {
            IsDriversLogPurposeInvalid = string.IsNullOrEmpty(DriversLogPurpose);
        }


        private async Task Save()
        {
             // Sends back only the log fields, not Amount or the visibility flags. It runs the
             // callback before navigating back, so the caller has the values when this screen
             // closes.
             Context.SubmitCallback(new DriverLogMainParams { BadRoadKm = DriversLogBadRoadKm, Comment = DriversLogComment, FromAddress = DriversLogFromAddress, PassengerCount = DriversLogPassengerCount, PassengerListKm = DriversLogPassengerListKm, Purpose = DriversLogPurpose, ToAddress = DriversLogToAddress, Trailer = DriversLogTrailer, TrailerComment = DriversLogTrailerComment, TrailerKm = DriversLogTrailerKm });
               await Navigation.NavigateBackAsync();
        }

        private DriverLogTrailerParams SetupTrailerFields()
        {
            // The trailer screen receives its own copy of the values. Edits reach this view model
            // only when that screen invokes ApplyTrailerFields.
            return new DriverLogTrailerParams
            {
                TrailerKm = DriversLogTrailerKm,
                TrailerComment = DriversLogTrailerComment,
                Amount = Context.Amount,
                IsEnabledGeneral = Context.IsEnabledGeneral,
                MilageUnitText = Context.MilageUnitText,
                SubmitCallback = ApplyTrailerFields,
            };
        }

        /// <summary>
        /// Assigning TrailerKm here also refreshes TrailerImage through its setter.
        /// </summary>
        private void ApplyTrailerFields(DriverLogTrailerParams parameters)
        {
            DriversLogTrailerComment = parameters.TrailerComment;
            DriversLogTrailerKm = parameters.TrailerKm;       
        }

        private DriverLogPassengerParams SetupPassengerFields()
        {
            return new DriverLogPassengerParams
            {
                Amount = Amount,
                IsEnabledGeneral = IsEnabledGeneral,
                MilageUnitText = Context.MilageUnitText,
                PassengerCount = DriversLogPassengerCount,
                PassengerListKm = DriversLogPassengerListKm,
                SubmitCallback = ApplyPassengerFields
            };
        }

        /// <summary>
        /// Passenger results can arrive twice, through this callback and through ReactivateAsync.
        /// Re-applying the same values raises no further notifications, because SetField reports
        /// them as unchanged.
        /// </summary>
        private void ApplyPassengerFields(DriverLogPassengerParams parameter)
        {
            DriversLogPassengerListKm = parameter.PassengerListKm;
            DriversLogPassengerCount = parameter.PassengerCount;           
        }


        /// <summary>
        /// Called when navigating back with a passenger result, and it applies that result the same
        /// way as the callback.
        /// </summary>
        public Task ReactivateAsync(DriverLogPassengerParams result)
        {
            this.ApplyPassengerFields(result);
            return Task.FromResult(false);
        }

    }
}
