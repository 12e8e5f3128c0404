/*
 * Holds the common material-detail fields (date, supplier, reference, pricing) and keeps one
 * validity flag for them. EvaluateIsValid recomputes that flag whenever Mode, the supplier list,
 * the selected supplier or the pricing child's validity changes, and raises IsValidChanged only
 * when the result flips. The pricing child is wired through its setter: it is subscribed for
 * validity changes and its read-only state follows Mode. Supplier visibility, enabled state and
 * placeholder depend on Mode and on the preferred-supplier setting.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Controls.Form;
using NorbeVio.Controls.Form.ItemPicker;
using NorbeVio.Shared.Pricing;
using Newtonsoft.Json;

namespace NorbeVio.Content.MaterialDetails
{
    public class MaterialDetailsCommonViewModel : ViewModelBase, IValidity
    {
        private readonly ISettingsManager _settingsManager;

        [JsonIgnore] private readonly ISharedPreferences _sharedPreferences;


        public ItemPickerParamsExtension SupplierPickerParamsExtension { get; private set; } 

        private ViewMode _mode;

        public ViewMode Mode
        {
            get { return _mode; }
            set
            {
                // Dependent properties are notified only when the mode actually changes, because
                // SetField returns true only then.
                if (SetField(ref _mode, value))
                {
                    OnPropertyChanged(nameof(SupplierVisible));
                    OnPropertyChanged(nameof(SupplierEnabled));
                    OnPropertyChanged(nameof(IsEditable));
                    if (_pricingInfoSettings != null)
                    {
                        // Keeps the assigned pricing child's read-only state in step with the new
                        // mode.
                        _pricingInfoSettings.IsReadOnly = !IsEditable;
                    }
                    EvaluateIsValid();
                }
            }
        }

        public bool IsEditable => Mode != ViewMode.View;

        private PricingInfoViewModel _pricingInfoSettings;

        public PricingInfoViewModel PricingInfoSettings
        {
            get => _pricingInfoSettings;
            set
            {
                if (_pricingInfoSettings != null)
                {
                    // Detaches from the old instance first, so its later validity changes no
                    // longer re-evaluate this view model.
                    _pricingInfoSettings.IsValidChanged -= PricingInfoSettingsOnIsValidChanged;
                }

                SetField(ref _pricingInfoSettings, value);
                
                if (_pricingInfoSettings != null)
                {
                    // Read-only is copied on assignment. A later Mode change updates it on the
                    // instance already assigned.
                    _pricingInfoSettings.IsReadOnly = !IsEditable;
                    _pricingInfoSettings.IsValidChanged += PricingInfoSettingsOnIsValidChanged;
                }
            }
        }

        private void PricingInfoSettingsOnIsValidChanged(object sender, EventArgs e)
        {
            EvaluateIsValid();
        }

        private DateTime _date;

        public DateTime Date
        {
            get => _date;
            set => SetField(ref _date, value);
        }

        private SupplierItemModel _supplierSelected;

        public SupplierItemModel SupplierSelected
        {
            get => _supplierSelected;
            set
            {
                if (SetField(ref _supplierSelected, value))
                {
                    EvaluateIsValid();
                }
            }
        }

        private List<SupplierItemModel> _supplierItems;

        [JsonIgnore]
        public List<SupplierItemModel> SupplierItems
        {
            get => _supplierItems;
            set
            {
                if (SetField(ref _supplierItems, value))
                {
                    OnPropertyChanged(nameof(SupplierVisible));
                    EvaluateIsValid();
                }
            }
        }

        /// <summary>
        /// Enabled only when the preferred-supplier setting is off and the view is not in View
        /// mode.
        /// </summary>
        public bool SupplierEnabled => !_settingsManager.GetSettings().UsePreferredSupplier && IsEditable;
        /// <summary>
        /// Hidden for AddMiscArticle and whenever the list is null or empty, which also keeps
        /// SupplierInvalid false in those cases.
        /// </summary>
        public bool SupplierVisible => Mode != ViewMode.AddMiscArticle && SupplierItems != null && SupplierItems.Count > 0;

        public bool SupplierInvalid
        {
            get
            {
                if (SupplierVisible && !_settingsManager.GetSettings().UsePreferredSupplier)
                {
                    // A null selection counts as Id 0, so both no selection and a supplier with Id
                    // 0 make this true.
                    return (SupplierSelected?.Id ?? 0) == 0;
                }

                return false;
            }
        }

        public string SupplierPlaceholder
        {
            get
            {
                if (_settingsManager.GetSettings().UsePreferredSupplier)
                {
                    return SharedStrings.MaterialPreferredSupplier;
                }

                return SharedStrings.Common_OptionNone;
            }
        }

        private string _reference;

        public string Reference
        {
            get => _reference;
            set => SetField(ref _reference, value);
        }

        /// <summary>
        /// Not enforced by the Reference setter.
        /// </summary>
        public int ReferenceMaxLength => 30;

        private IDictionarySupport _dictionarySupport;


        [JsonIgnore]
        public IDictionarySupport DictionarySupport
        {
            get => _dictionarySupport;
            set => SetField(ref _dictionarySupport, value);
        }

        /// <summary>
        /// Starts as true, so IsValidChanged fires only once a later evaluation returns false.
        /// </summary>
        private bool _isValid = true;

        public MaterialDetailsCommonViewModel(ISettingsManager settingsManager, INavigationService navigation, ISharedPreferences sharedPreferences)
        {
            _settingsManager = settingsManager;
            _sharedPreferences = sharedPreferences;

            DictionarySupport = new DictionarySupport(navigation);
            // The filter keeps only suppliers whose SupplierSettings equal PriceListUsage. The
            // prefilter starts from the stored preference, and each toggle is written back to it.
            SupplierPickerParamsExtension = new ItemPickerParamsExtension
            {
                FilterExpression = x => ((SupplierItemModel)x).SupplierSettings == (int)Supplier.EnumSupplierSettings.PriceListUsage,
                IsPrefilterVisible = true,
                UpdatePrefilterEnabled = (value) => _sharedPreferences.IsPickerPrefilterEnabledSupplier = value,
                IsPrefilterEnabled = _sharedPreferences.IsPickerPrefilterEnabledSupplier,
                PrefilterText = SharedStrings.ShowOnlySuppliersWithPricelists,
            };
        }

        public MaterialDetailsCommonViewModel Clone()
        {
            var clone = (MaterialDetailsCommonViewModel) MemberwiseClone();

            // Goes through the setter, so the clone's own pricing copy gets the clone's read-only
            // state and subscription. A null pricing child stays null.
            clone.PricingInfoSettings = PricingInfoSettings?.Clone();

            return clone;
        }

        public void EvaluateIsValid()
        {
            // The && binds tighter than ||, so View mode is always valid. In any other mode, a
            // pricing child that is null or invalid, or a missing required supplier, gives false.
            // For example, Edit mode with no pricing child evaluates to false.
            IsValid = Mode == ViewMode.View || PricingInfoSettings?.IsValid == true && !SupplierInvalid;
            // Raised on every evaluation, even when IsValid is unchanged, because SupplierInvalid
            // depends on Mode, SupplierItems and SupplierSelected, all of which call this method.
            OnPropertyChanged(nameof(SupplierInvalid));
        }

        public bool IsValid
        {
            get => _isValid;
            protected set
            {
                // The event is raised only on a real change, so listeners are not notified for
                // repeated equal results.
                if (SetField(ref _isValid, value))
                {
                    IsValidChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler IsValidChanged;
    }
}
