/*
 * View model for a screen that shows an info string passed in through navigation and lets the user
 * confirm or cancel it. On initialization, Info is copied from the navigation context. OK
 * navigates back with a ScreenResult carrying Info's current value. Cancel navigates back with no
 * result.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Content.Shared;
using NorbeVio.Controls.Form;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;

namespace NorbeVio.Content.Timer
{
    public class StartTimerInfoViewModel : NavigationContentViewModel<StartTimerInfoViewModel.NavigationData>
    {
        public class NavigationData
        {
            public string Info { get; }

            public NavigationData(string info)
            {
                Info = info;
            }
        }
        public class ScreenResult
        {
            public string Value { get; }
            public ScreenResult(string value)
            {
                Value = value;
            }
        }

        private string _info;

        public StartTimerInfoViewModel(MenuController menuController) : base(menuController)
        {
            NavigationBarVM.Title = SharedStrings.Common_Info;
            NavigationBarVM.CanGoBack = true;

            CancelCommand = new CustomCommand(async () =>
            {
                // Goes back without a ScreenResult.
                await Navigation.NavigateBackAsync();
            });

            OkCommand = new CustomCommand(async () =>
            {
                // Sends whatever Info holds when OK runs, including any change made after
                // initialization, not necessarily the original Context.Info.
                await Navigation.NavigateBackAsync<ScreenResult>(
                    new ScreenResult(this.Info));
            });
        }

        protected override async Task OnInitializeAsync()
        {
            Info = Context.Info;

            await base.OnInitializeAsync();
        }

        public ICommand CancelCommand { get; }

        public ICommand OkCommand { get; }

        public string Info
        {
            get => _info;
            set => SetField(ref _info, value);
        }

        public IDictionarySupport DictionarySupport
        {
            // Each read creates a new DictionarySupport around this view model's Navigation.
            get => new DictionarySupport(Navigation);
        }
    }
}
