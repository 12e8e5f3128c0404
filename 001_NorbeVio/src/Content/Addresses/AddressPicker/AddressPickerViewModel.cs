/*
 * Configures the shared address list as a picker: tapping an address returns its AddressModel to
 * the previous screen, and rows show no context menu.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Services.Map;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Wizards.OrderWizard;
using System.Threading.Tasks;

namespace NorbeVio.Content.Addresses.AddressPicker
{
    public class AddressPickerViewModel : AddressListViewModelBase
    {
        public AddressPickerViewModel(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager, IOrderWizardLauncher orderWizardLauncher, IMapService mapService) : base(sharedPreferences, menuController, settingsManager, orderWizardLauncher, mapService)
        {
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            // The picker title is set through Title, whereas the plain list sets
            // NavigationBarVM.Title.
            Title = SharedStrings.AddressList_PickerTitle;
        }

        protected override bool IsPicker => true;
    }
}
