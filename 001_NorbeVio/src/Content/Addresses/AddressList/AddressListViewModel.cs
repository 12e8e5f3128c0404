/*
 * Configures the shared address list for browsing rather than picking, and titles its navigation
 * bar. With IsPicker false, items show a context menu and a tap opens the address details screen.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Services.Map;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Wizards.OrderWizard;
using System.Threading.Tasks;

namespace NorbeVio.Content.Addresses.AddressList
{
    public class AddressListViewModel : AddressListViewModelBase
    {
        public AddressListViewModel(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager, IOrderWizardLauncher orderWizardLauncher, IMapService mapService) : base(sharedPreferences, menuController, settingsManager, orderWizardLauncher, mapService)
        {
            OverridesCustomerMode = true;
        }

        /// <summary>
        /// The base initialisation loads the items before the title and back button are set here.
        /// </summary>
        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            NavigationBarVM.Title = SharedStrings.AddressList_ListTitle;
            NavigationBarVM.CanGoBack = true;
        }

        /// <summary>
        /// Returning false keeps context menus on and sends taps to the details screen instead of
        /// back to the caller.
        /// </summary>
        protected override bool IsPicker => false;
    }
}
