/*
 * Lets the user edit a single odometer reading and return it to the screen that opened it. The
 * starting value comes from the navigation data at initialization. Submitting navigates back with
 * a ScreenResult holding the current value, while cancelling navigates back with no result.
 */
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorbeVio.Content.Timer
{
    public class OdometerValueViewModel : NavigationContentViewModel<OdometerValueViewModel.NavigationData>
    {
        private double _odometerValue;
        public double OdometerValue
        {
            get => _odometerValue;
            set => SetField(ref _odometerValue, value);
        }

        public ICommand SubmitCommand { get; }
        public ICommand CancelCommand { get; }

        public OdometerValueViewModel(MenuController menuController) : base(menuController)
        {
            SubmitCommand = new CustomCommand(SubmitCommandHandler);
            CancelCommand = new CustomCommand(CancelCommandHandler);
        }

        protected override Task OnInitializeAsync()
        {
            base.OnInitializeAsync();

            // Seeds the editable field with the caller's reading, so NavigationData(1200.5) opens
            // showing 1200.5.
            OdometerValue = Context.Value;

            return Task.CompletedTask;
        }

        private async Task SubmitCommandHandler()
        {
            // Sends whatever OdometerValue holds at submit time, which is the initial value if
            // nothing was edited.
            await Navigation.NavigateBackAsync(new ScreenResult(OdometerValue));
        }

        private async Task CancelCommandHandler()
        {
            await Navigation.NavigateBackAsync();
        }

        public class NavigationData
        {
            public double Value { get; set; }

            public NavigationData(double value)
            {
                Value = value;
            }
        }

        public class ScreenResult
        {
            public double Value { get; set; }

            public ScreenResult(double value)
            {
                Value = value;
            }
        }
    }
}
