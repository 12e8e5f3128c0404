/*
 * Holds the price fields of one line and decides which of them the user may see or edit. The
 * fields are price basis, customer price, cost price, VAT, discount and their origins. User rights
 * are derived once in the constructor from the settings. After that, many setters call
 * ApplyChanges, which recomputes the visibility and enabled flags from rights, pricing source,
 * pricing mode, read-only and miscellaneous-article state, then ends with EvaluateIsValid raising
 * IsValidChanged. The displayed discount is computed from price basis and customer price. The
 * details command passes a snapshot of these values to the pricing details form.
 */
using System;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Validation;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;

namespace NorbeVio.Shared.Pricing
{
    public class PricingInfoViewModel : ViewModelBase, IValidity
    {
        [JsonIgnore]
        public INavigationService Navigation { get; set; }

        /// <summary>
        /// Fixed at construction. Material and HoursAndCost lead to separate rights checks, icon
        /// mappings and VAT visibility.
        /// </summary>
        public PricingSourceType PricingSource { get; }

        public UserRightsType UserRights { get; }

        public PricingModeType PricingMode { get; }


        private bool _isVisible = true;
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                if (SetField(ref _isVisible, value))
                {
                    ApplyChanges();
                }
            }
        }

        private bool _isReadOnly;
        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }
            set
            {
                if (SetField(ref _isReadOnly, value))
                {
                    // Read-only turns off every enabled flag that ApplyChanges computes, and
                    // leaves the visibility flags alone.
                    ApplyChanges();
                }
            }
        }

        private bool _isMiscellaneousArticle;
        public bool IsMiscellaneousArticle
        {
            get
            {
                return _isMiscellaneousArticle;
            }
            set
            {
                // A miscellaneous article forces the agreed-price and customer-price fields
                // visible, shows the cost price and hides the details button.
                if (SetField(ref _isMiscellaneousArticle, value))
                {
                    ApplyChanges();
                }
            }
        }

        private bool _isAgreedPriceChecked;
        public bool IsAgreedPriceChecked
        {
            get
            {
                return _isAgreedPriceChecked;
            }
            set
            {
                // Only a true-to-false change resets the customer price. The reset runs before the
                // field changes, so the ApplyChanges inside the CustomerPriceValue setter still
                // sees the box checked, and ApplyChanges then runs again with the new state.
                if (_isAgreedPriceChecked && !value)
                {
                    // Reset customer price value to default when user unchecks
                    CustomerPriceValue = DefaultCustomerPriceValue;
                }

                if (SetField(ref _isAgreedPriceChecked, value))
                {
                    ApplyChanges();
                    OnPropertyChanged(nameof(IsPriceBasisOnMainFormVisible));
                }
            }
        }

        private bool _isAgreedPriceVisible;
        public bool IsAgreedPriceVisible
        {
            get
            {
                return _isAgreedPriceVisible;
            }

            // Raises IsPriceBasisOnMainFormVisible on every assignment, changed or not, so each
            // ApplyChanges run refreshes that derived flag.
            private set
            {
                SetField(ref _isAgreedPriceVisible, value);
                OnPropertyChanged(nameof(IsPriceBasisOnMainFormVisible));
            }
        }

        private bool _isAgreedPriceEnabled;
        public bool IsAgreedPriceEnabled
        {
            get
            {
                return _isAgreedPriceEnabled;
            }

            private set
            {
                SetField(ref _isAgreedPriceEnabled, value);
            }
        }

        public bool IsPriceBasisOnMainFormVisible
        {
            get
            {
                // True only when the line is editable, the agreed-price section is visible and
                // checked, and the price basis is positive.
                return !IsReadOnly && IsAgreedPriceVisible && IsAgreedPriceChecked && PriceBasis > 0;
            }
        }

        public string PriceOriginIcon
        {
            get
            {
                return GetPriceOriginIcon();
            }
        }


        private double? _userDiscount;
        public double? UserDiscount
        {
            get
            {
                // Discount in percent.
                if (PriceBasis == 0)
                {
                    // Not relevant, so null.
                    return null;
                }

                // Percentage below the price basis. Basis 200 and customer price 150 give (50 /
                // 200) * 100 = 25. A customer price of 250 gives -25, and an equal price gives 0,
                // which is reported as null.
                double discount = ((PriceBasis - CustomerPriceValue) / PriceBasis) * 100;

                if (discount == 0)
                {
                    return null;
                }

                return discount;
            }

            // The block runs when the value changed or is non-null, so entering the same
            // percentage again still recomputes the price from the current basis. Null only clears
            // the stored field and leaves the price as it is.
            set
            {
                // Discount in percent.
                if (SetField(ref _userDiscount, value) || value.HasValue)
                {
                    if (_userDiscount.HasValue)
                    {
                        // Basis 200 with 25 percent gives 200 - 50 = 150. Assigning
                        // CustomerPriceValue raises UserDiscount, which the getter then computes
                        // from basis and price.
                        CustomerPriceValue = NorbeVio.Core.Helpers.NumberHelper.Round(PriceBasis - (PriceBasis * _userDiscount.GetValueOrDefault(0) / 100), 2);
                        OnPropertyChanged(nameof(CustomerPriceValue));
                    }
                }
            }
        }

        private double _defaultCustomerPriceValue;
        public double DefaultCustomerPriceValue
        {
            get
            {
                return _defaultCustomerPriceValue;
            }

            set
            {
                _defaultCustomerPriceValue = value;

                // Copies the default into the customer price unless an agreed price is checked and
                // already non-zero, so a manual agreed price survives a new default. An agreed
                // price still at 0 is replaced.
                if (!IsAgreedPriceChecked || CustomerPriceValue == 0)
                {
                    CustomerPriceValue = _defaultCustomerPriceValue;
                }
            }
        }

        private double _customerPriceValue;
        public double CustomerPriceValue
        {
            get
            {
                return _customerPriceValue;
            }

            set
            {
                // UserDiscount is raised because it is computed from this value. ApplyChanges runs
                // because IsCustomerPriceVisible depends on the price being non-zero.
                if (SetField(ref _customerPriceValue, value))
                {
                    OnPropertyChanged(nameof(UserDiscount));
                    ApplyChanges();
                }
            }
        }

        private bool _isCustomerPriceVisible;
        public bool IsCustomerPriceVisible
        {
            get
            {
                return _isCustomerPriceVisible;
            }

            private set
            {
                SetField(ref _isCustomerPriceVisible, value);
            }
        }

        private bool _isCustomerPriceEnabled;
        public bool IsCustomerPriceEnabled
        {
            get
            {
                return _isCustomerPriceEnabled;
            }

            private set
            {
                SetField(ref _isCustomerPriceEnabled, value);
            }
        }

        public bool IsCostPriceEnabled => !IsReadOnly;

        private double _costPriceValue;
        public double CostPriceValue
        {
            get
            {
                return _costPriceValue;
            }

            set
            {
                // Reruns ApplyChanges so EvaluateIsValid sees whether a required cost is still 0.
                if (SetField(ref _costPriceValue, value))
                {
                    ApplyChanges();
                }
            }
        }

        private bool _isCostPriceVisible;
        public bool IsCostPriceVisible
        {
            get
            {
                return _isCostPriceVisible;
            }

            private set
            {
                SetField(ref _isCostPriceVisible, value);
            }
        }

        private bool _isValid = true;
        public bool IsValid
        {
            get
            {
                return _isValid;
            }

            // Raises IsValidChanged on every assignment, which happens on each EvaluateIsValid
            // call, even when the value is unchanged.
            private set
            {
                SetField(ref _isValid, value);
                IsValidChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler IsValidChanged;

        private double _vatValue;
        public double VatValue
        {
            get
            {
                return _vatValue;
            }

            set
            {
                if (SetField(ref _vatValue, value))
                {
                    ApplyChanges();
                }
            }
        }

        private bool _isVatVisible;
        public bool IsVatVisible
        {
            get
            {
                return _isVatVisible;
            }

            private set
            {
                SetField(ref _isVatVisible, value);
            }
        }

        private bool _isVatEnabled;
        public bool IsVatEnabled
        {
            get
            {
                return _isVatEnabled;
            }

            private set
            {
                SetField(ref _isVatEnabled, value);
            }
        }

        private bool _isPricingDetailsVisible;
        public bool IsPricingDetailsVisible
        {
            get
            {
                return _isPricingDetailsVisible;
            }

            private set
            {
                SetField(ref _isPricingDetailsVisible, value);
            }
        }

        public ICommand OpenPricingDetailsCommand
        {
            get
            {
                // Each read creates a new command that awaits OpenPricingDetailsForm.
                return new NorbeVio.Core.ViewModels.CustomCommand(async () => await OpenPricingDetailsForm());
            }
        }

        private double _priceBasis;
        public double PriceBasis
        {
            get
            {
                return _priceBasis;
            }
            set
            {
                // Does not rerun ApplyChanges, since no visibility flag reads the basis. Only the
                // derived discount and the main-form flag are refreshed.
                if (SetField(ref _priceBasis, value))
                {
                    OnPropertyChanged(nameof(UserDiscount));
                    OnPropertyChanged(nameof(IsPriceBasisOnMainFormVisible));
                }
            }
        }

        public double PriceDiscount { get; set; }

        private int _priceOrigin;
        /// <summary>
        /// The int is read as EPriceOriginMaterial for material lines and as
        /// EPriceOriginCostElement for hours-and-cost lines, as GetPriceOriginIcon shows.
        /// </summary>
        public int PriceOrigin
        {
            get
            {
                return _priceOrigin;
            }
            set
            {
                if (SetField(ref _priceOrigin, value))
                {
                    OnPropertyChanged(nameof(PriceOriginIcon));
                }
            }
        }

        /// <summary>
        /// Read as EPriceOriginMaterial for material lines, otherwise as ECostOriginCostElement.
        /// </summary>
        public int CostOrigin { get; set; }

        /// <summary>
        /// Always read as EPriceOriginMaterial, whatever the pricing source.
        /// </summary>
        public int DiscountOrigin { get; set; }

        public string DiscountWithPercentageLabel => $"{LocalizedStrings.SharedStrings.Pricing_Discount} (%)";

        public PricingInfoViewModel(INavigationService navigation, ISettingsManager settingsManager,
            PricingSourceType pricingSource, PricingModeType pricingMode = PricingModeType.Order)
        {
            // Navigation is required because the details command navigates through it.
            this.Navigation = navigation ?? throw new ArgumentNullException(nameof(navigation));
            this.PricingSource = pricingSource;
            this.PricingMode = pricingMode;

            var settings = settingsManager.GetSettings();

            // Triggers ApplyChanges while UserRights is still at its default value. The final
            // ApplyChanges call at the end of the constructor recomputes everything with the real
            // rights.
            VatValue = settings.MVASats;


            UserRights = UserRightsType.None;
            // The customer-price right is withheld only when the rules are ShowAllPrices,
            // SkjulPriser is set and AvtalPris is off. All three must hold.
            if (settings.MobilePriceShowingRules != MobilePriceShowingRulesEnum.ShowAllPrices || !settings.SkjulPriser
                || settings.RettigheterFlags.AvtalPris)
            {
                // Offer the user to see the customer price.
                UserRights |= UserRightsType.SeeCustomerPrices;
            }

            // Must follow the customer-price check because it reads that flag.
            // ShowAllPricesWithCost grants cost prices on its own, while ShowAllPrices grants them
            // only together with customer prices.
            if (settings.MobilePriceShowingRules == MobilePriceShowingRulesEnum.ShowAllPricesWithCost
                || (UserRights.HasFlag(UserRightsType.SeeCustomerPrices)
                    && settings.MobilePriceShowingRules == MobilePriceShowingRulesEnum.ShowAllPrices))
            {
                // Offer the user to see the cost price.
                UserRights |= UserRightsType.SeeCustomerAndCostPrices;
            }

            if (settings.RettigheterFlags.AvtalPris)
            {
                // Offer the user to set agreed price.
                UserRights |= UserRightsType.SetAgreedPricesForMaterial;
            }

            if (settings.AgreedPriceOnHoursAndCostsAllowed)
            {
                // Offer the user to set agreed price for hours and costs.
                UserRights |= UserRightsType.SetAgreedPricesForHoursAndCost;
            }

            // Any non-zero DivVareKostKreves makes a cost price mandatory for miscellaneous
            // articles, which EvaluateIsValid enforces.
            if (settings.DivVareKostKreves != 0)
            {
                // Offer the user to set custom cost price.
                UserRights |= UserRightsType.CostForMiscArticlesRequired;
            }

            ApplyChanges();
        }

        /// <summary>
        /// The agreed-price section is hidden when an hours-and-cost line lacks its agreed-price
        /// right, a material line lacks its own, or order mode lacks the customer-price right. A
        /// miscellaneous article shows it regardless.
        /// </summary>
        private void ApplyChanges()
        {
            // Set up visibility of the input controls.
            bool hourAndCostFormSpesificHideAgreedPriceAndPriceSection = PricingSource == PricingSourceType.HoursAndCost
                                                              && !UserRights.HasFlag(UserRightsType.SetAgreedPricesForHoursAndCost);

            bool materialFormSpesificHideAgreedPriceAndPriceSection = PricingSource == PricingSourceType.Material
                                                                      && !UserRights.HasFlag(UserRightsType.SetAgreedPricesForMaterial);

            bool otherGeneralHideCriteria = (PricingMode == PricingModeType.Order
                                             && !UserRights.HasFlag(UserRightsType.SeeCustomerPrices));

            bool displayAgreedPriceAndPriceSection = !otherGeneralHideCriteria && !materialFormSpesificHideAgreedPriceAndPriceSection
                                                     && !hourAndCostFormSpesificHideAgreedPriceAndPriceSection;


            // Computed first because the enabled, customer-price and VAT flags below read it,
            // directly or through IsAgreedPriceEnabled.
            IsAgreedPriceVisible = IsMiscellaneousArticle || displayAgreedPriceAndPriceSection;

            IsAgreedPriceEnabled = IsAgreedPriceVisible && !IsReadOnly;


            // Example: an order-mode material line with SeeCustomerPrices but without
            // SetAgreedPricesForMaterial hides the agreed section. Its customer price then shows
            // only when CustomerPriceValue is non-zero.
            IsCustomerPriceVisible = IsMiscellaneousArticle || ((PricingMode == PricingModeType.Quote
                                                                || UserRights.HasFlag(UserRightsType.SeeCustomerPrices))
                                                               && (IsAgreedPriceVisible || CustomerPriceValue != 0));

            // Editable only when an agreed price is checked or the line is a miscellaneous
            // article, and never in read-only mode.
            IsCustomerPriceEnabled = !IsReadOnly && (IsAgreedPriceChecked || IsMiscellaneousArticle);

            IsCostPriceVisible = IsMiscellaneousArticle;

            IsVatVisible = (PricingSource == PricingSourceType.Material);

            // VAT is editable when the agreed price can be set or the line is a miscellaneous
            // article, and never in read-only mode.
            IsVatEnabled = !IsReadOnly && (IsAgreedPriceEnabled || IsMiscellaneousArticle);

            // The details button is hidden for miscellaneous articles, and in order mode also for
            // users without the customer-price right. In any other mode it shows for every
            // non-miscellaneous line.
            IsPricingDetailsVisible = (!IsMiscellaneousArticle)
                                      && (PricingMode != PricingModeType.Order
                                      || UserRights.HasFlag(UserRightsType.SeeCustomerPrices));

            // Validity is re-evaluated after every visibility pass, which also fires
            // IsValidChanged.
            EvaluateIsValid();
        }

        /// <summary>
        /// Invalid only when cost is required for miscellaneous articles, the line is one, and
        /// CostPriceValue is 0. Every other combination is valid.
        /// </summary>
        public void EvaluateIsValid()
        {
            // Don't allow the user to leave the input empty.
            IsValid = !UserRights.HasFlag(UserRightsType.CostForMiscArticlesRequired)
                      || (!IsMiscellaneousArticle || CostPriceValue != 0);
        }

        private async System.Threading.Tasks.Task OpenPricingDetailsForm()
        {
            // With an agreed price checked, the discount comes from basis and customer price, or 0
            // when that result is null. Otherwise the stored PriceDiscount is passed.
            await Navigation.NavigateToAsync<PricingDetailsViewModel, PricingDetailsParams>(
                new PricingDetailsParams(PriceBasis, IsAgreedPriceChecked ? UserDiscount ?? 0 : PriceDiscount,
                    CustomerPriceValue, CostPriceValue, GetPriceOriginIcon(), GetCostOriginIcon(), GetDiscountOriginIcon(),
                    UserRights, PricingMode, IsAgreedPriceChecked));
        }

        private string GetPriceOriginIcon()
        {
            // Material origins use the shared mapping, and hours-and-cost origins use their own
            // enum. Any other source throws NotImplementedException, and that exception also
            // reaches the PriceOriginIcon getter.
            if (PricingSource == PricingSourceType.Material)
            {
                return GetDefaultImageForOrigin(PriceOrigin);
            }
            switch (PricingSource)
            {
                case PricingSourceType.HoursAndCost:
                    switch ((EPriceOriginCostElement)PriceOrigin)
                    {
                        case EPriceOriginCostElement.FraTimer:
                            return NorbeVio.Resource.Graphics.Forms.Clock;
                        case EPriceOriginCostElement.FraTimerRegel:
                            return NorbeVio.Resource.Graphics.Forms.Worker;
                        case EPriceOriginCostElement.FraOrdre:
                            return NorbeVio.Resource.Graphics.Forms.BusinessPeople;
                        case EPriceOriginCostElement.FraOrdreLinjeAvtaleNr:
                            return NorbeVio.Resource.Graphics.Forms.Contract;
                        // Since these are from the income category, they look the same.
                        case EPriceOriginCostElement.FraInntektForVarer:
                        case EPriceOriginCostElement.FraInntektForTimer:
                        case EPriceOriginCostElement.FraInntektForTjeneste:
                        case EPriceOriginCostElement.FraInntektForPakke:
                            return NorbeVio.Resource.Graphics.Forms.IncomeCategory;
                        default:
                            return null;
                    }
                default:
                    throw new NotImplementedException(PricingSource.ToString());
            }
        }

        private string GetDiscountOriginIcon()
        {
            return GetDefaultImageForOrigin(DiscountOrigin);
        }

        private string GetCostOriginIcon()
        {
            // Unlike the price icon, every non-material source falls through to the cost-element
            // mapping instead of throwing.
            if (PricingSource == PricingSourceType.Material)
            {
                return GetDefaultImageForOrigin(CostOrigin);
            }

            switch ((ECostOriginCostElement)CostOrigin)
            {
                case ECostOriginCostElement.FraTimer:
                    return NorbeVio.Resource.Graphics.Forms.Clock;
                case ECostOriginCostElement.FraTimerRegel:
                    return NorbeVio.Resource.Graphics.Forms.Worker;
                case ECostOriginCostElement.FraInkKategori:
                    return NorbeVio.Resource.Graphics.Forms.IncomeCategory;
                default:
                    return null;
            }
        }

        private string GetDefaultImageForOrigin(int origin)
        {
            // Annen and FraProsjektnr, like unknown values, map to no icon. FraAppInnst and
            // OrdreLagtTil share the BusinessPeople icon, and FraAvtaleNr and OrdreVariantAvtale
            // share the Contract icon.
            switch ((EPriceOriginMaterial)origin)
            {
                case EPriceOriginMaterial.Annen:
                    return null;
                case EPriceOriginMaterial.FraAppInnst:
                    return NorbeVio.Resource.Graphics.Forms.BusinessPeople;
                case EPriceOriginMaterial.FraAvtaleNr:
                    return NorbeVio.Resource.Graphics.Forms.Contract;
                case EPriceOriginMaterial.FraProsjektnr:
                    return null;
                case EPriceOriginMaterial.OrdreLagtTil:
                    return NorbeVio.Resource.Graphics.Forms.BusinessPeople;
                case EPriceOriginMaterial.OrdreVariantAvtale:
                    return NorbeVio.Resource.Graphics.Forms.Contract;
                default:
                    return null;
            }
        }

        public PricingInfoViewModel Clone()
        {
            // MemberwiseClone makes a shallow copy. The clone shares Navigation and the current
            // IsValidChanged subscribers, and its fields are copied without running any setter or
            // ApplyChanges.
            return (PricingInfoViewModel)MemberwiseClone();
        }
    }
}
