/*
 * Lets the user edit a trailer comment and a kilometre value that start from the navigation
 * Context. Apply sends the edits to the Context's SubmitCallback and navigates back. Cancel
 * navigates back without submitting. OnInitializeAsync must run first to copy the values in.
 */
using System.Windows.Input;

using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.HoursAndCostsDetails
{
    public class DriverLogTrailerViewModel : ContentViewModel<DriverLogTrailerParams>
    {
        private string _trailerComment;
        private double _trailerKm;

        public bool IsEnabledGeneral { get; set; }
        public string MilageUnitText { get; set; }

        public double Amount { get; set; }

        public string TrailerComment
        {
            get => _trailerComment;
            set => SetField(ref _trailerComment, value);
        }

        public double TrailerKm
        {
            get => _trailerKm;
            set => SetField(ref _trailerKm, value);
        }

        public ICommand CancelCommand => new CustomCommand(async () =>
        {
            await Navigation.NavigateBackAsync();
        });

        public ICommand ApplyTrailerCommand => new CustomCommand(async () =>
        {
            // The new params carry only TrailerComment and TrailerKm. Amount, MilageUnitText and
            // IsEnabledGeneral are shown but not sent back.
            Context.SubmitCallback(ApplyTrailerFields());
            await Navigation.NavigateBackAsync();
        });

        protected override System.Threading.Tasks.Task OnInitializeAsync()        
        {
            Amount = Context.Amount;
            MilageUnitText = Context.MilageUnitText;
            IsEnabledGeneral = Context.IsEnabledGeneral;
            TrailerComment = Context.TrailerComment;
            TrailerKm = Context.TrailerKm;

            // These three are plain auto-properties without SetField, so assigning them raises no
            // notification. These explicit calls let bound views refresh.
            OnPropertyChanged(nameof(Amount));
            OnPropertyChanged(nameof(MilageUnitText));
            OnPropertyChanged(nameof(IsEnabledGeneral));

            // All the work is synchronous, so an already completed task is returned.
            return System.Threading.Tasks.Task.FromResult(false);
        }

        private DriverLogTrailerParams ApplyTrailerFields()
        {
            var driverLogTrailerParams = new DriverLogTrailerParams()
            {
                TrailerComment = TrailerComment,
                TrailerKm = TrailerKm
            };

            return driverLogTrailerParams;
        }
    }
}
