/*
 * Holds the editable unit, package size, customer price, cost price and VAT of a store item,
 * seeded from the NavigationData context when the screen initializes. SaveCommand packs the
 * current property values into a ScreenResults and navigates back with it. CancelCommand navigates
 * back without a result. The visibility and editability flags are read from the settings manager
 * each time they are queried rather than being stored.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.StoreItemEdit
{
    public class OtherInformationViewModel : ContentViewModel<OtherInformationViewModel.NavigationData>
    {
        public class NavigationData
        {
            public string Unit { get; }
            public double PackageSize {get; }
            public double CustomerPrice {get; }
            public double CostPrice {get; }
            public double Vat {get; }

            public NavigationData(string unit, double packageSize, double customerPrice, double costPrice, double vat)
            {
                Unit = unit;
                PackageSize = packageSize;
                CustomerPrice = customerPrice;
                CostPrice = costPrice;
                Vat = vat;
            }
        }

        /// <summary>
        /// Adds no members of its own. It is a separate type from NavigationData that carries the
        /// same five values.
        /// </summary>
        public class ScreenResults : NavigationData
        {
            public ScreenResults(string unit, double packageSize, double customerPrice, double costPrice, double vat) : base(unit, packageSize, customerPrice, costPrice, vat)
            {
            }
        }
        private readonly ISettingsManager _settingsManager;
        private string _unit;
        private double _packageSize;
        private double _customerPrice;
        private double _costPrice;
        private double _vat;

        public string Unit { get => _unit; set => SetField(ref _unit, value);}
        public double PackageSize { get => _packageSize; set => SetField(ref _packageSize, value);}
        public double CustomerPrice { get => _customerPrice; set => SetField(ref _customerPrice, value);}
        public double CostPrice { get => _costPrice; set => SetField(ref _costPrice, value);}
        public bool IsPriceVisible => _settingsManager.IsCustomerPriceVisible();
        /// <summary>
        /// Cost price is shown only when the mobile price showing rule is Purchase; any other rule
        /// value hides it.
        /// </summary>
        public bool IsCostPriceVisible => _settingsManager.GetSettings().MobilePriceShowingRules == Dal.Enums.MobilePriceShowingRulesEnum.Purchase;
        public double Vat { get => _vat; set => SetField(ref _vat, value);}
        /// <summary>
        /// Editability follows the OppdatLager flag of RettigheterFlags in the current settings.
        /// </summary>
        public bool IsPackageSizeEditable => _settingsManager.GetSettings().RettigheterFlags.OppdatLager;
        public ICommand SaveCommand { get; }
        public ICommand CancelCommand { get; }

        public OtherInformationViewModel(ISettingsManager settingsManager)
        {
            _settingsManager = settingsManager;
            
            SaveCommand = new CustomCommand(async () =>
            {
                await Save();
            });

            CancelCommand = new CustomCommand(async () =>
            {
                await Navigation.NavigateBackAsync();
            });
        }

        /// <summary>
        /// Copies each context value into its bindable property, so every assignment goes through
        /// SetField. The method then completes synchronously with an already finished task.
        /// </summary>
        protected override Task OnInitializeAsync()
        {
            Unit = Context.Unit;
            PackageSize = Context.PackageSize;
            CustomerPrice = Context.CustomerPrice;
            CostPrice = Context.CostPrice;
            Vat = Context.Vat;
            
            return Task.FromResult(true);
        }

        private async Task Save()
        {
            // Values are read from the properties at the moment of saving, so any edits made
            // through the bindings are what get returned to the previous screen.
            var result = new ScreenResults(Unit, PackageSize, CustomerPrice, CostPrice, Vat);
            await Navigation.NavigateBackAsync(result);
        }
    }
}
