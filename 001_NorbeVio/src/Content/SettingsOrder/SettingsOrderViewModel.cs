/*
 * A view model for order settings that reads and writes most options through ISettingsManager's
 * local settings. Each such setter fetches the local settings object, changes one field and passes
 * it to UpdateSettingsLocal. A few options use ISharedPreferences instead. OnInitializeAsync
 * builds the pickers' data in order: first the authorized salary codes plus one extra "last used"
 * entry, then the list of minute intervals and the saved selection. It then raises change
 * notifications for the lists and the default cost element. It sets _initialized last, so
 * DefaultCostElement ignores assignments until the lists exist. The two license flags are read
 * from GetSettings on every access.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Content.SharedListItems;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.SettingsOrder
{
    public class SettingsOrderViewModel : NavigationContentViewModel<NullContext>
    {
        private List<PickerItemModel> _timeIntervals;
        private PickerItemModel _selectedTimeInterval;

        private ISharedPreferences _sharedPreferences;
        private ISettingsManager _settingsManager;
        [JsonIgnore]
        private ISalaryCodeManager _salarysCodeManager;
        private readonly ILingvoNumericResolver _lingvoResolver;

        private bool _initialized;

        public SettingsOrderViewModel(MenuController menuController, ISharedPreferences sharedPreferences, ISettingsManager settingsManage, ISalaryCodeManager salaryCodeManager, ILingvoNumericResolver lingvoResolver) : base(menuController)
        {
            _sharedPreferences = sharedPreferences;
            _settingsManager = settingsManage;
            _salarysCodeManager = salaryCodeManager;
            _lingvoResolver = lingvoResolver;
            
            NavigationBarVM.Title = SharedStrings.Common_Order;
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            // This sets a flag on the SalaryCodeViewModel type itself rather than on one instance,
            // so it must be set before the items below are created and shown.
            SalaryCodeViewModel.ShowCostElementNo = _settingsManager.GetSettingsLocal().VisLonnNr;
            // The same IdAns is passed twice: once inside the list argument and once as the last
            // argument of GetSalaryCodes.
            int idAns = _settingsManager.GetSettings().IdAns;

            var salaryCodes =
                _salarysCodeManager.GetSalaryCodes(null, SalaryCodeFilteringType.AuthorizedSalaryCode, new List<int> { idAns },
                    _settingsManager.GetSettingsLocal().StandardLonnsart, idAns);
            SalaryCodes = new List<ListItemPickerViewModelBase>(salaryCodes.Select(x => new SalaryCodeViewModel(x)));

            ExtraItems = new List<ListItemPickerViewModelBase>
            {
                new ListItemPickerViewModelBase(0, string.Empty, SharedStrings.Common_LastUsed)
            };

            // The "last used" entry has Id 0 and also goes into SalaryCodes. A StandardLonnsart of
            // 0 therefore matches it in the DefaultCostElement getter.
            SalaryCodes.Add(ExtraItems.First());

            // Each interval is labelled through the resolver with the singular or plural minute
            // string. For example, 1 can get the singular form and 15 the plural.
            var timeIntervals = new List<int>() {1, 5, 10, 15, 30};

            TimeIntervals = timeIntervals.Select(x => new PickerItemModel(x,
                _lingvoResolver.Resolve(x, SharedStrings.Common_Minute_Si, SharedStrings.Common_Minute_Pl)))
                .ToList();

            var settings = _settingsManager.GetSettingsLocal();

            // If the saved TidIntervall is not in the list, the first entry is used. For example,
            // a saved 7 becomes the 1-minute item.
            var currentTimeInterval = TimeIntervals.FirstOrDefault(x => x.Id == settings.TidIntervall) ??
                                      TimeIntervals.FirstOrDefault();
            // This goes through the setter, so in the fallback case the chosen interval (1 in the
            // example above) is saved back into the local settings.
            SelectedTimeInterval = currentTimeInterval;

            OnPropertyChanged(nameof(SalaryCodes));
            OnPropertyChanged(nameof(ExtraItems));
            OnPropertyChanged(nameof(DefaultCostElement));

            // From here on, DefaultCostElement assignments are saved.
            _initialized = true;
        }

        public bool HoursAndCostsLicense => _settingsManager.GetSettings().LicenseHoursAndCostsClientWithOrWithoutChecklist;
        public bool ChecklistAvailableBasedOnHCLicense => _settingsManager.GetSettings().ChecklistAvailableBasedOnHCLicense;

        public double MaterialDefaultQuantity
        {
            get { return _settingsManager.GetSettingsLocal().PlukkAnt; }
            set
            {
                var settings = _settingsManager.GetSettingsLocal();
                // The cast drops any fraction, so 2.7 is stored as 2.
                settings.PlukkAnt = (int)value;
                _settingsManager.UpdateSettingsLocal(settings);
            }
        }

        public IList<ListItemPickerViewModelBase> SalaryCodes { get; set; }
        public IList<ListItemPickerViewModelBase> ExtraItems { get; set; }

        public ListItemPickerViewModelBase DefaultCostElement
        {
            get
            {
                var standardSalaryCode = _settingsManager.GetSettingsLocal().StandardLonnsart;
                // This looks up the code whose Id equals the saved StandardLonnsart. SalaryCodes
                // is null until OnInitializeAsync has run, and the null-conditional then gives
                // null.
                var item = SalaryCodes?.FirstOrDefault(salaryCode => salaryCode.Id == standardSalaryCode);
                if (item != null) return item;
                // When nothing matches, the "last used" entry is returned. The result is null only
                // if ExtraItems has not been built yet.
                return ExtraItems?.FirstOrDefault() ?? null;
            }
            set
            {
                if (_initialized)
                {
                    var settings = _settingsManager.GetSettingsLocal();
                    // The picker item's Id is cast to int. Choosing the "last used" entry stores
                    // 0.
                    settings.StandardLonnsart = (int) value.Id;
                    _settingsManager.UpdateSettingsLocal(settings);
                }
            }
        }

        public List<PickerItemModel> TimeIntervals
        {
            get => _timeIntervals;
            set => SetField(ref _timeIntervals, value);
        }

        public PickerItemModel SelectedTimeInterval
        {
            get => _selectedTimeInterval;
            set
            {
                // A change to null is accepted by SetField but not saved, so the stored interval
                // stays as it was.
                if (SetField(ref _selectedTimeInterval, value) && _selectedTimeInterval != null)
                {
                    var settings = _settingsManager.GetSettingsLocal();
                    settings.TidIntervall = (int)_selectedTimeInterval.Id;
                    _settingsManager.UpdateSettingsLocal(settings);
                }
            }
        }

        public bool RememberDate
        {
            get { return _settingsManager.GetSettingsLocal().HuskDato; }
            set
            {
                var settings = _settingsManager.GetSettingsLocal();
                settings.HuskDato = value;
                _settingsManager.UpdateSettingsLocal(settings);
            }
        }

        public bool DefaultStartTime
        {
            get { return _sharedPreferences.UseDefaultStartFromPreviousStop; }
            // Unlike most options here, this one is kept in shared preferences, not in the local
            // settings.
            set { _sharedPreferences.UseDefaultStartFromPreviousStop = value; }
        }

        public bool ShowEmployeeNo
        {
            get { return _settingsManager.GetSettingsLocal().VisAnsNr; }
            set
            {
                var settings = _settingsManager.GetSettingsLocal();
                settings.VisAnsNr = value;
                _settingsManager.UpdateSettingsLocal(settings);
            }
        }

        public bool ShowCostElementNo
        {
            get { return _settingsManager.GetSettingsLocal().VisLonnNr; }
            set
            {
                var settings = _settingsManager.GetSettingsLocal();
                settings.VisLonnNr = value;
                _settingsManager.UpdateSettingsLocal(settings);
                // The static display flag is refreshed from the settings just saved, so new
                // SalaryCodeViewModel items follow the new choice.
                SalaryCodeViewModel.ShowCostElementNo = _settingsManager.GetSettingsLocal().VisLonnNr;
            }
        }

        public bool CopyAddress
        {
            get { return _settingsManager.GetSettingsLocal().KopierAdresseNyOrdre; }
            set
            {
                var settings = _settingsManager.GetSettingsLocal();
                settings.KopierAdresseNyOrdre = value;
                _settingsManager.UpdateSettingsLocal(settings);
            }
        }

        /// <summary>
        /// Each read of this property creates a new CustomCommand. Running it navigates to the
        /// order-summary settings page with a null context.
        /// </summary>
        public ICommand OpenShowInOrderSummary => new CustomCommand(async () =>
        {
            await Navigation.NavigateToAsync<SettingsOrderSummaryViewModel, NullContext>(null);
        });

        public bool CollapseChecklist
        {
            get { return _settingsManager.GetSettingsLocal().ChecklistCollapseGroups; }
            set
            {
                var settings = _settingsManager.GetSettingsLocal();
                settings.ChecklistCollapseGroups = value;
                _settingsManager.UpdateSettingsLocal(settings);
            }
        }

        public bool NameChecklistAutomatically
        {
            get { return _sharedPreferences.NameChecklistWithTimestamp; }
            set { _sharedPreferences.NameChecklistWithTimestamp = value; }
        }
    }
}
