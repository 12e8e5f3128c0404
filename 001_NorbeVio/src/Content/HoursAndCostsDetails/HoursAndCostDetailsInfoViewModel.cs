/*
 * Edits the info text and start/finish dates of a record passed in as the navigation context, then
 * writes them back on submit. OnInitializeAsync copies the values from the context and raises
 * change notifications for the flags that read the context directly. The date setters keep the
 * invalid-order flags, the calculate-amount flag and IsValid in step, and IsValid decides whether
 * SubmitCommand can run. CalculateAmount shows the span between the dates as a toast and keeps it
 * in Amount, which SaveChanges copies into the context before it invokes the submit callback and
 * navigates back.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Controls.Form;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;

namespace NorbeVio.Content.HoursAndCostsDetails
{
    /// <summary>
    /// HourAndCostDetailsInfo viewModel.
    /// </summary>
    public class HoursAndCostDetailsInfoViewModel : ContentViewModel<HoursAndCostDetailsInfoParams>
    {
        #region private fields

        #region services

        [JsonIgnore]
        private readonly IDescriptionManager _descriptionManager;

        private readonly ISettingsManager _settingsManager;

        #endregion

        /// <summary>
        /// Hours between the dates from the last calculation. It stays null until CalculateAmount
        /// runs, and while it is null, submitting leaves the context's existing amount untouched.
        /// </summary>
        protected double? Amount;

        private string _infoText;

        private DateTime? _startDate;
        private DateTime? _finishDate;

        private DateTime _initialStartDate;
        private DateTime _initialEndDate;

        #region validation attributes

        public bool IsStartDateInvalid => IsDateOrderInvalid;

        public bool IsFinishDateInvalid => IsDateOrderInvalid;

        /// <summary>
        /// True only when the context forbids a finish before the start, both dates are set, and
        /// the start is later than the finish. A missing date never counts as invalid, and equal
        /// dates are allowed.
        /// </summary>
        private bool IsDateOrderInvalid => (Context?.ProhibitsEndBeforeStart ?? false)

            && StartDate.HasValue
            && FinishDate.HasValue
            && StartDate > FinishDate;

        #endregion

        #endregion

        #region properties

        #region common attributes

        public bool IsEnabled => Context?.IsEnabled ?? false;

        public string InfoTextLabel => Context?.InfoTextLabel;

        public string InfoText
        {
            get => _infoText;
            set
            {
                // Visibility of the create-description action depends on the text, so it is
                // re-evaluated only when the text actually changes.
                if (SetField(ref _infoText, value)) OnPropertyChanged(nameof(IsCreateDescriptionVisible));
            }
        }

        public bool IsInfoTextVisible => Context?.IsInfoTextVisible ?? false;

        #endregion

        #region Date attributes

        /// <summary>
        /// Read from local settings on every access rather than cached.
        /// </summary>
        public int MinutesInterval => _settingsManager.GetSettingsLocal().TidIntervall;

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // Notifications and validation run only when the value really changes. The finish
                // date setter mirrors this because every flag here depends on both dates.
                if (SetField(ref _startDate, value))
                {
                    OnPropertyChanged(nameof(IsStartDateInvalid));
                    OnPropertyChanged(nameof(IsFinishDateInvalid));
                    OnPropertyChanged(nameof(IsCalculateAmountEnabled));

                    EvaluateIsValid();
                }
            }
        }

        public DateTime? FinishDate
        {
            get => _finishDate;
            set
            {
                if (SetField(ref _finishDate, value))
                {
                    OnPropertyChanged(nameof(IsStartDateInvalid));
                    OnPropertyChanged(nameof(IsFinishDateInvalid));
                    OnPropertyChanged(nameof(IsCalculateAmountEnabled));

                    EvaluateIsValid();
                }
            }
        }

        public DateTime InitialStartDate
        {
            get => _initialStartDate;
            set => SetField(ref _initialStartDate, value);
        }

        public DateTime InitialEndDate
        {
            get => _initialEndDate;
            set => SetField(ref _initialEndDate, value);
        }
      
        #endregion

        #region IsVisible

        public bool IsDatesVisible => Context?.IsDatesVisible ?? false;

        public bool IsCalculateAmountVisible => Context?.IsCalculateAmountVisible ?? false;

        /// <summary>
        /// Independent of ProhibitsEndBeforeStart: a start after the finish disables calculation
        /// even when the order is not enforced for validation. Equal dates enable it and give a
        /// zero span.
        /// </summary>
        public bool IsCalculateAmountEnabled => StartDate.HasValue && FinishDate.HasValue && StartDate.Value <= FinishDate.Value;

        public bool IsCreateDescriptionVisible => (Context?.IsCreateDescriptionVisible ?? false) && IsEnabled && (Context?.DescriptionOrderId ?? 0) != 0 && InfoText?.Length > 0; // also disabled when InfoText is empty
        #endregion

        #region commands

        public ICommand SubmitCommand { get; }
        public ICommand CancelCommand { get; }
        public ICommand CalculateAmountCommand { get; }
        public ICommand CreateOrderDescriptionCommand { get; }

        #endregion

        /// <summary>
        /// Dictioanry support for the info text
        /// </summary>
        public IDictionarySupport DictionarySupport => new DictionarySupport(Navigation);

        #endregion

        #region constructors

        public HoursAndCostDetailsInfoViewModel(IDescriptionManager descriptionManager, ISettingsManager settingsManager)
        {
            _descriptionManager = descriptionManager;
            _settingsManager = settingsManager;

            SubmitCommand = new CustomCommand(SaveChanges, () => IsValid);
            // Without this the submit button would keep the enabled state it had when first bound,
            // since the command checks IsValid only when asked.
            IsValidChanged += (sender, args) => SubmitCommand.RaiseCanExecuteChanged();
            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());
            CalculateAmountCommand = new CustomCommand(CalculateAmount);
            CreateOrderDescriptionCommand = new CustomCommand(async () => await CreateOrderDescriptionAsync());
        }

        #endregion

        #region methods

        /// <inheritdoc />
        protected override Task OnInitializeAsync()
        {
            // The context is only available from here on, so the flags that read it directly are
            // announced now. The setters used below raise their own dependent notifications.
            Title = Context.Title;
            OnPropertyChanged(nameof(IsEnabled));

            OnPropertyChanged(nameof(InfoTextLabel));
            InfoText = Context.InfoText;
            OnPropertyChanged(nameof(IsInfoTextVisible));

            StartDate = Context.StartDate;
            FinishDate = Context.FinishDate;
            InitialStartDate = Context.InitialStartDate;
            InitialEndDate = Context.InitialEndDate;
            OnPropertyChanged(nameof(IsDatesVisible));
            OnPropertyChanged(nameof(IsStartDateInvalid));
            OnPropertyChanged(nameof(IsFinishDateInvalid));

            OnPropertyChanged(nameof(IsCalculateAmountVisible));
            OnPropertyChanged(nameof(IsCalculateAmountEnabled));

            OnPropertyChanged(nameof(IsCreateDescriptionVisible));

            return Task.FromResult(false);
        }

        #region validation

        /// <summary>
        /// Called from both date setters, so IsValid follows the date order rule after every
        /// change.
        /// </summary>
        private void EvaluateIsValid()
        {
            //make sure page is valid, when a from and to date are set
            IsValid = !IsDateOrderInvalid;
        }

        #endregion

        private Task CalculateAmount()
        {
            // The command has no CanExecute, so the date order is checked here; a click with a
            // start after the finish does nothing.
            if (IsCalculateAmountEnabled)
            {
                if (FinishDate != null && StartDate != null)
                {
                    // Example: a start of 08:00 and a finish of 10:05 the next day give "26:05".
                    // TotalHours (26.083…) is cut to whole hours so spans beyond a day do not
                    // wrap, and Minutes supplies the 05. Amount keeps the fractional 26.083….
                    var diff = FinishDate.Value - StartDate.Value;

                    var hoursAndMinutes = $"{(long)diff.TotalHours}:{diff.Minutes:00}";
                    var hoursToastResponse = string.Format(SharedStrings.HoursAndCost_CalculateToastMessage, hoursAndMinutes);
                    Dialog.ShowToast(hoursToastResponse);
                    Amount = diff.TotalHours;
                }
            }

            return Task.CompletedTask;
        }

        private async Task CreateOrderDescriptionAsync()
        {
            // Guarded here because the command itself has no CanExecute, so a click without an
            // order id or text saves nothing.
            if (IsCreateDescriptionVisible)
            {
                IsBusy = true;
            
                var descriptionModel = new DescriptionModel
                {
                    Text = InfoText,
                    OrderNumber = Context.DescriptionOrderId,
                    Date = Context.DescriptionDate,
                    Kb1 = string.Empty,
                    Kb2 = string.Empty,
                    Phase = string.Empty
                };
                _descriptionManager.SaveDescription(descriptionModel);

                await Dialog.ShowToast(SharedStrings.HoursAndCost_DescriptionCreatedToastMessage);

                IsBusy = false;
            }
        }

        private async Task SaveChanges()
        {
            // Values are written into the context object itself, so the callback and the caller
            // holding that object see them.
            Context.InfoText = InfoText;
            Context.StartDate = StartDate;
            Context.FinishDate = FinishDate;

            if (Amount != null)
            {
                Context.Amount = Amount.Value;
            }

            // The callback is awaited before navigating back, so its work finishes while this page
            // is still shown.
            if (Context?.SubmitCallback != null) await Context.SubmitCallback.Invoke(Context);

            await Navigation.NavigateBackAsync();
        }

        #endregion
    }
}
