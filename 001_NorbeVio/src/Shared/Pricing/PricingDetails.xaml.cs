/*
 * Shows a read-only pricing breakdown: a XAML panel, a parameter object carrying prices, origin
 * icons, user rights, pricing mode and an agreed-price flag, and a view model that copies those
 * values into bindable properties. OnInitializeAsync reads everything from Context, so the
 * parameters must be supplied before initialization runs. It also picks the discount label, falls
 * back to the customer price when there is no discount, and derives which rows are visible from
 * the rights flags or quote mode. BackCommand only navigates back.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Resource.Graphics;

namespace NorbeVio.Shared.Pricing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PricingDetails : StackLayout
    {
        public PricingDetails()
        {
            // Loads the compiled XAML for this layout; without it the panel has no child controls
            // to bind.
            this.InitializeComponent();
        }
    }



    public class PricingDetailsParams
    {
        public double PriceBasis { get; set; }

        public double Discount { get; set; }

        public double CustomerPrice { get; set; }

        public double CostPrice { get; set; }

        public string PriceOriginIcon { get; set; }

        public string DiscountOriginIcon { get; set; }

        public string CostOriginIcon { get; set; }

        /// <summary>
        /// The rights, pricing mode and agreed-price flag are get-only, so they are fixed by the
        /// constructor, while the prices and icons stay settable afterwards.
        /// </summary>
        public UserRightsType UserRights { get; }

        public PricingModeType PricingMode { get; }

        public bool IsAgreedPriceChecked { get; }

        /// <summary>
        /// Icon arguments come in price, cost, discount order, which differs from the property
        /// declaration order, so positional callers must pass cost before discount.
        /// </summary>
        public PricingDetailsParams(double priceBasis, double discout, double customerPrice, double costPrice, 
            string priceOriginIcon, string costOriginIcon, string discountOriginIcon,
            UserRightsType userRights, PricingModeType pricingMode, bool isAgreedPriceChecked)
        {
            this.PriceBasis = priceBasis;
            this.Discount = discout;
            this.CustomerPrice = customerPrice;
            this.CostPrice = costPrice;
            this.PriceOriginIcon = priceOriginIcon;
            this.CostOriginIcon = costOriginIcon;
            this.DiscountOriginIcon = discountOriginIcon;
            this.UserRights = userRights;
            this.PricingMode = pricingMode;
            this.IsAgreedPriceChecked = isAgreedPriceChecked;
        }
    }

    public class PricingDetailsViewModel : ContentViewModel<PricingDetailsParams>
    {
        #region members

        private double _priceBasisValue;
        private string _discountLabel;
        private double _discountValue;
        private double _customerPriceValue;
        private double _costPriceValue;
        private string _priceOriginIcon;
        private string _costOriginIcon;
        private string _discountOriginIcon;

        private bool _isPriceBasisVisible;
        private bool _isDiscountVisible;
        private bool _isCustomerPriceVisible;
        private bool _isCostPriceVisible;

        #endregion

        #region methods

        /// <summary>
        /// Expression-bodied, so each read of BackCommand builds a new CustomCommand instance.
        /// </summary>
        public ICommand BackCommand => new CustomCommand(async () => { await Navigation.NavigateBackAsync(); });

        #endregion

        #region properties

        public double PriceBasisValue
        {
            get { return _priceBasisValue; }
            set { SetField(ref _priceBasisValue, value); }
        }

        public string DiscountLabel
        {
            get { return _discountLabel; }
            set { SetField(ref _discountLabel, value); }
        }

        public double DiscountValue
        {
            get { return _discountValue; }
            set { SetField(ref _discountValue, value); }
        }

        public double DiscountValue2 { get; set; }

        public double CustomerPriceValue
        {
            get { return _customerPriceValue; }
            set { SetField(ref _customerPriceValue, value); }
        }

        public double CostPriceValue
        {
            get { return _costPriceValue; }
            set { SetField(ref _costPriceValue, value); }
        }

        public string PriceOriginIcon
        {
            get { return _priceOriginIcon; }
            set { SetField(ref _priceOriginIcon, value); }
        }

        public string CostOriginIcon
        {
            get { return _costOriginIcon; }
            set { SetField(ref _costOriginIcon, value); }
        }

        public string DiscountOriginIcon
        {
            get { return _discountOriginIcon; }
            set { SetField(ref _discountOriginIcon, value); }
        }

        /// <summary>
        /// The visibility setters are private and are only assigned in OnInitializeAsync, so
        /// bindings see them change once per initialization.
        /// </summary>
        public bool IsPriceBasisVisible
        {
            get { return _isPriceBasisVisible; }
            private set { SetField(ref _isPriceBasisVisible, value); }
        }

        public bool IsDiscountVisible
        {
            get { return _isDiscountVisible; }
            private set { SetField(ref _isDiscountVisible, value); }
        }

        public bool IsCustomerPriceVisible
        {
            get { return _isCustomerPriceVisible; }
            private set { SetField(ref _isCustomerPriceVisible, value); }
        }

        public bool IsCostPriceVisible
        {
            get { return _isCostPriceVisible; }
            private set { SetField(ref _isCostPriceVisible, value); }
        }
        #endregion

        public PricingDetailsViewModel()
        {
            // The title comes from localized shared strings and is set at construction, before
            // Context is available.
            this.Title = SharedStrings.Pricing_Pricing;
        }

        protected override Task OnInitializeAsync()
        {
            PriceBasisValue = Context.PriceBasis;
            DiscountValue = Context.Discount;
            CustomerPriceValue = Context.CustomerPrice;
            CostPriceValue = Context.CostPrice;
            PriceOriginIcon = Context.PriceOriginIcon;
            CostOriginIcon = Context.CostOriginIcon;
            DiscountOriginIcon = Context.DiscountOriginIcon;

            // The label is chosen before the fallback below may overwrite DiscountValue, so it
            // reflects the original discount. Example: Discount 0, CustomerPrice 120, agreed price
            // unchecked gives the fixed label and a DiscountValue of 120. The test is exact
            // equality on a double, so only an exact zero counts as no discount.
            this.DiscountLabel = DiscountValue != 0 ? SharedStrings.Pricing_Discount : SharedStrings.Pricing_Fixed;
            if (DiscountValue == 0 && !Context.IsAgreedPriceChecked)
                DiscountValue = CustomerPriceValue;

            // Quote mode grants both levels regardless of the user's flags. Outside quote mode, a
            // user with only SeeCustomerPrices sees the customer price row, while the price basis,
            // discount and cost rows stay hidden.
            bool hasCompletePricingRights = Context.UserRights.HasFlag(UserRightsType.SeeCustomerAndCostPrices) ||
                                            Context.PricingMode == PricingModeType.Quote;
            bool hasCustomerPricingrights = Context.UserRights.HasFlag(UserRightsType.SeeCustomerPrices) ||
                                            Context.PricingMode == PricingModeType.Quote;

            IsPriceBasisVisible = hasCompletePricingRights;
            IsDiscountVisible = hasCompletePricingRights;
            IsCustomerPriceVisible = hasCustomerPricingrights;
            IsCostPriceVisible = hasCompletePricingRights;

            // All work here is synchronous, so an already completed task is returned.
            return Task.FromResult(false);
        }
    }
}
