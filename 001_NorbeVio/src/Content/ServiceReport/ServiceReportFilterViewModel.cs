/*
 * Exposes three report display switches as bindable properties that read and write straight
 * through to the injected shared-preferences store, so the view model keeps no copy of its own and
 * has no separate save step. The constructor sets the navigation bar up as a screen you can go
 * back from, with the hamburger hidden and a localized filter-settings title. Initialization has
 * nothing to load.
 */
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Controls.Form;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;

namespace NorbeVio.Content.ServiceReport
{
    public class ServiceReportFilterViewModel : NavigationContentViewModel<NullContext>
    {
        /// <summary>
        /// Set only in the constructor; every property getter and setter below dereferences it
        /// directly.
        /// </summary>
        private ISharedPreferences _sharedPreferences;
        public bool ShowOnlyDiscrepancies
        {
            get => _sharedPreferences.ReportShowOnlyDiscrepancies;
            set => _sharedPreferences.ReportShowOnlyDiscrepancies = value;
        }

        public bool ShowActionPlan
        {
            get => _sharedPreferences.ReportShowActionPlan;
            set => _sharedPreferences.ReportShowActionPlan = value;
        }
        public bool ShowTaskId
        {
            get => _sharedPreferences.ReportShowTaskId;
            set => _sharedPreferences.ReportShowTaskId = value;
        }

        public ServiceReportFilterViewModel(MenuController menuController, ISharedPreferences sharedPreferences) : base(menuController)
        {
            _sharedPreferences = sharedPreferences;
            NavigationBarVM.ForceHideHamburger = true;
            NavigationBarVM.CanGoBack = true;
            NavigationBarVM.Title = SharedStrings.Report_FilterSettings;
        }

        protected override Task OnInitializeAsync()
        {
            // Returns an already completed task because there is nothing to fetch.
            return Task.FromResult(false);
        }
    }
}
