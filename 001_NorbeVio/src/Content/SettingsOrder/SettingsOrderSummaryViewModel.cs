/*
 * Presents the order-summary display options as bindable boolean properties for a settings page
 * opened through the navigation menu. Each of the seven toggles reads its value from the local
 * settings on every get, and on set it fetches the local settings, changes one field and hands the
 * whole object to UpdateSettingsLocal. One extra read-only flag comes from the general settings
 * rather than the local ones. The constructor sets the navigation bar title and enables going
 * back.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Content.Shared;

namespace NorbeVio.Content.SettingsOrder
{
    public class SettingsOrderSummaryViewModel : NavigationContentViewModel<NullContext>
    {
        /// <summary>
        /// The settings manager is the only state this view model uses; it is assigned once in the
        /// constructor and queried again on every property access.
        /// </summary>
        private ISettingsManager _settingsManager;

        public SettingsOrderSummaryViewModel(MenuController menuController, ISettingsManager settingsManager) : base(menuController)
        {
            _settingsManager = settingsManager;
            // The title comes from the localized string resources, so it follows the current
            // language.
            NavigationBarVM.Title = SharedStrings.Settings_OrderSummary;
            NavigationBarVM.CanGoBack = true;
        }

        /// <summary>
        /// Read-only, with no setter. It reads GetSettings rather than GetSettingsLocal and inverts
        /// the license flag: a true license value yields false here, and false yields true.
        /// </summary>
        public bool NotHoursAndCostsLicense
        {
            get { return !_settingsManager.GetSettings().LicenseHoursAndCostsClientWithOrWithoutChecklist; }
        }

        public bool OrderSummaryDate
        {
            get
            {
                return _settingsManager.GetSettingsLocal().OrderSummaryFieldDate;
            }
            set
            {
                // Read-modify-write: fetch the current local settings, change only this field,
                // then pass the whole object back. The setters below follow the same three steps.
                var settings = _settingsManager.GetSettingsLocal();
                settings.OrderSummaryFieldDate = value;
                _settingsManager.UpdateSettingsLocal(settings);
            }
        }

        public bool OrderSummaryMaterialPrice
        {
            get
            {
                return _settingsManager.GetSettingsLocal().OrderSummaryFieldMaterialPrice;
            }
            set
            {
                var settings = _settingsManager.GetSettingsLocal();
                settings.OrderSummaryFieldMaterialPrice = value;
                _settingsManager.UpdateSettingsLocal(settings);
            }
        }

        public bool OrderSummaryWholesaler
        {
            get
            {
                return _settingsManager.GetSettingsLocal().OrderSummaryFieldWholesaler;
            }
            set
            {
                var settings = _settingsManager.GetSettingsLocal();
                settings.OrderSummaryFieldWholesaler = value;
                _settingsManager.UpdateSettingsLocal(settings);
            }
        }

        public bool OrderSummaryArticleNumber
        {
            get
            {
                return _settingsManager.GetSettingsLocal().OrderSummaryFieldArticleNumber;
            }
            set
            {
                var settings = _settingsManager.GetSettingsLocal();
                settings.OrderSummaryFieldArticleNumber = value;
                _settingsManager.UpdateSettingsLocal(settings);
            }
        }

        public bool OrderSummaryParticipants
        {
            get
            {
                return _settingsManager.GetSettingsLocal().OrderSummaryFieldParticipants;
            }
            set
            {
                var settings = _settingsManager.GetSettingsLocal();
                settings.OrderSummaryFieldParticipants = value;
                _settingsManager.UpdateSettingsLocal(settings);
            }
        }

        public bool OrderSummaryStartFinishDate
        {
            get
            {
                return _settingsManager.GetSettingsLocal().OrderSummaryFieldStartFinishDate;
            }
            set
            {
                var settings = _settingsManager.GetSettingsLocal();
                settings.OrderSummaryFieldStartFinishDate = value;
                _settingsManager.UpdateSettingsLocal(settings);
            }
        }

        /// <summary>
        /// Last toggle. Like the others, it returns whatever the local settings hold at the moment
        /// of each read.
        /// </summary>
        public bool OrderSummaryMergeMatchingElements
        {
            get
            {
                return _settingsManager.GetSettingsLocal().OrderSummaryFieldMergeMatchingElements;
            }
            set
            {
                var settings = _settingsManager.GetSettingsLocal();
                settings.OrderSummaryFieldMergeMatchingElements = value;
                _settingsManager.UpdateSettingsLocal(settings);
            }
        }
    }
}
