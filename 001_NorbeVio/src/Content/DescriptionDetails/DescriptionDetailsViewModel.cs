/*
 * Backs a form that adds, edits or copies a text description attached to either an order or a
 * quote order. OnInitializeAsync reads the settings and Context to decide whether the form is
 * editable and whether it runs in one-description mode. It also picks which stored description to
 * load, the text length limit, the equipment picker and the grouping levels. Changes to Text and
 * the selected equipment feed EvaluateIsValid, whose IsValid result enables SubmitCommand.
 * Submitting runs SaveAsync and then SaveDescriptionItem, which writes the model and either
 * navigates back or clears the form for the next entry. Context.DescriptionId is shared state:
 * initialization may set or clear it, and saving reads it to choose between adding and modifying.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Controls.Form;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.EventNotification;
using NorbeVio.Shared;
using Newtonsoft.Json;

namespace NorbeVio.Content.DescriptionDetails
{
    public class DescriptionDetailsViewModel : ContentViewModel<DescriptionDetailsParams>
    {
        /// <summary>
        /// The injected managers are marked to be skipped when this view model is serialized to
        /// JSON.
        /// </summary>
        [JsonIgnore] private readonly IDescriptionManager _descriptionManager;
        [JsonIgnore] private readonly ISettingsManager _settingsManager;
        [JsonIgnore] private readonly IInstallationManager _installationManager;
        [JsonIgnore] private readonly ISyncHelper _syncHelper;
        [JsonIgnore] private readonly ISharedPreferences _sharedPreferences;
        [JsonIgnore] private readonly IOrderManager _orderManager;
        [JsonIgnore] private readonly ITerminologyManager _terminologyManager;
        [JsonIgnore] private readonly IEventNotificationService _eventNotificationService;

        [JsonIgnore] private readonly IQuoteOrderManager _quoteOrderManager;
        /// <summary>
        /// Loaded only in quote mode during initialization; saving reads it for the fallback
        /// installation id.
        /// </summary>
        private QuoteOrderModel _quoteOrder;

        /// <summary>
        /// Any nonzero QuoteOrderId means quote mode; for example QuoteOrderId 0 with OrderId 12 is
        /// order mode.
        /// </summary>
        private bool _isQuoteMode => Context.QuoteOrderId != 0;

        private bool _isEditable;
        /// <summary>
        /// False only when the loaded order is free. In that case the submit label is never set and
        /// the equipment picker is disabled.
        /// </summary>
        public bool IsEditable
        {
            get => _isEditable;
            private set => SetField(ref _isEditable, value);
        }

        private bool _oneDescriptionMode;
        /// <summary>
        /// Taken from the settings. When on, the form loads the first existing description,
        /// enforces the configured length and always navigates back after saving.
        /// </summary>
        public bool OneDescriptionMode
        {
            get => _oneDescriptionMode;
            private set => SetField(ref _oneDescriptionMode, value);
        }

        /// <summary>
        /// Required and non-empty from construction; a max-length rule may be added during
        /// initialization.
        /// </summary>
        public Validatable<string> Text { get; }
        
        private int _maxLength;
        public int MaxLength
        {
            get => _maxLength;
            private set => SetField(ref _maxLength, value);
        }
        
        private DateTime _date;
        public DateTime Date
        {
            get => _date;
            set => SetField(ref _date, value);
        }

        private bool _internal;
        public bool Internal
        {
            get => _internal;
            set => SetField(ref _internal, value);
        }

        private bool _personal;
        public bool Personal
        {
            get => _personal;
            set => SetField(ref _personal, value);
        }

        private string _statusMessage;
        public string StatusMessage
        {
            get => _statusMessage;
            private set => SetField(ref _statusMessage, value);
        }

        private GroupingsEditorPropertyModel _groupingsBindableModel;
        public GroupingsEditorPropertyModel GroupingsBindableModel
        {
            get => _groupingsBindableModel;
            set => SetField(ref _groupingsBindableModel, value);
        }

        public ICommand SubmitCommand { get; }
        public ICommand CancelCommand { get; }
        
        private string _submitCommandText;
        public string SubmitCommandText
        {
            get => _submitCommandText;
            private set => SetField(ref _submitCommandText, value);
        }
        
        private EquipmentPickerViewModel _equipmentPickerViewModel;
        public EquipmentPickerViewModel EquipmentPickerViewModel
        {
            get => _equipmentPickerViewModel;
            private set => SetField(ref _equipmentPickerViewModel, value);
        }

        /// <summary>
        /// Builds a new DictionarySupport on every read.
        /// </summary>
        public IDictionarySupport DictionarySupport => new DictionarySupport(Navigation);

        public DescriptionDetailsViewModel(IDescriptionManager descriptionManager,
            ISettingsManager settingsManager,
            IOrderManager orderManager,
            IInstallationManager installationManager,
            ISharedPreferences sharedPreferences,
            ISyncHelper syncHelper, 
            ITerminologyManager terminologyManager,
            IEventNotificationService eventNotificationService,
            IQuoteOrderManager quoteOrderManager)
        {
            _descriptionManager = descriptionManager;
            _settingsManager = settingsManager;
            _orderManager = orderManager;
            _installationManager = installationManager;
            _terminologyManager = terminologyManager;
            _sharedPreferences = sharedPreferences;
            _syncHelper = syncHelper;
            _eventNotificationService = eventNotificationService;
            _quoteOrderManager = quoteOrderManager;

            Text = new Validatable<string>()
                .AddRule(new IsNotNullOrEmptyRule<string>(SharedStrings.DescriptionDetails_TextRequiredValidation));
            Text.SubscribeValidityChange(EvaluateIsValid);

            // The handler reads SubmitCommand only when the event fires, which is after the
            // constructor has assigned it below.
            IsValidChanged += (sender, args) => SubmitCommand.RaiseCanExecuteChanged();

            // Submit can execute only while IsValid is true.
            SubmitCommand = new CustomCommand(async () => await SaveAsync(), () => IsValid);
            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());
        }

        protected override Task OnInitializeAsync()
        {
            var settings = _settingsManager.GetSettings();
            OneDescriptionMode = settings.EnBeskrivelse;

            // Without an order, as for a quote or no order at all, the form is always editable.
            if (Context.OrderId != 0)
            {
                var orderModel = _orderManager.GetOrderModel(Context.OrderId);
                IsEditable = !orderModel.IsFree;
            }
            else
            {
                IsEditable = true;
            }

            DescriptionModel firstDescription = null;
            // In one-description mode, the first description of the order (or, when OrderId is 0,
            // of the quote) is adopted. Its id goes into Context.DescriptionId so that saving
            // modifies it instead of adding a new one.
            if (_oneDescriptionMode)
            {
                firstDescription = Context.OrderId != 0 ? _descriptionManager.GetFirstDescriptionForOrder(Context.OrderId) : _descriptionManager.GetFirstDescriptionForQuote(Context.QuoteOrderId);
                if (firstDescription != null)
                {
                    Context.DescriptionId = firstDescription.DescriptionId;
                }
            }
            
            if (IsEditable)
            {
                // The label is "Add" for a new or copied description and "OK" when editing one.
                SubmitCommandText = Context.DescriptionId == 0 || Context.IsCopyMode ? SharedStrings.Common_Add : SharedStrings.Common_OK;
            }
            
            // With nothing to load, only the date is reset to today.
            if (Context.DescriptionId == 0 && firstDescription == null)
            {
                ResetForm();
            }
            else
            {
                if (firstDescription == null)
                {
                    // Reached when an id was passed in but one-description mode supplied no
                    // description.
                    firstDescription = _descriptionManager.GetDescription(Context.DescriptionId);
                }
                
                Text.Value = firstDescription.Text;
                Date = firstDescription.Date;
                Internal = firstDescription.Internal;
                Personal = firstDescription.Personal;

                // Copy mode clears the id after the values are loaded, so saving creates a new
                // record holding the copied values.
                if (Context.IsCopyMode)
                {
                    Context.DescriptionId = 0;
                }
            }

            // The configured limit and its validation rule apply only in one-description mode or
            // when editing. A copy has already had its id cleared, so it falls to the constant.
            // For example, a setting of 500 gives MaxLength 500 and an error message formatted
            // with 500.
            if (_oneDescriptionMode || Context.DescriptionId != 0)
            {
                MaxLength = settings.BeskrivelseLengde;
                Text.AddRule(new MaxLengthValidationRule(MaxLength, string.Format(SharedStrings.Common_Validations_CharacterLimit_Exceeded, MaxLength)));
            }
            else
            {
                MaxLength = Bll.Constants.MaxLength.DescriptionText;
            }

            if (!_isQuoteMode)
            {
                // The order's picker is preselected with the loaded description's installation id,
                // or 0 for a new description.
                EquipmentPickerViewModel = new EquipmentPickerViewModel(_installationManager, _sharedPreferences, Context.OrderId, firstDescription?.InstallationId ?? 0) { IsEnabled = IsEditable };
                // Selection validity is tracked only when equipment exists, matching the
                // empty-list exemption in EvaluateIsValid.
                if (EquipmentPickerViewModel.Equipments.Count > 0)
                {
                    EquipmentPickerViewModel.SelectedEquipment.SubscribeValidityChange(EvaluateIsValid);
                }
            }
            else
            {
                _quoteOrder = _quoteOrderManager.GetQuoteOrder(Context.QuoteOrderId);
                // Quote mode gets a picker built without arguments; the quote order itself is kept
                // for saving.
                EquipmentPickerViewModel = new EquipmentPickerViewModel();
            }

            var groupingsBuilder = new GroupingsSettingsBuilder(_settingsManager, true, _terminologyManager, _sharedPreferences);
            // Grouping settings come from the quote order or the order model. The second argument
            // is true when no description id remains, meaning a new or copied entry.
            var groupingsModel = new GroupingsEditorPropertyModel
            {
                GroupingsSettings = _isQuoteMode
                    ? groupingsBuilder.BuildGroupingsSetting(_quoteOrder,
                        Context.DescriptionId == 0)
                    : groupingsBuilder.BuildGroupingsSetting(_orderManager.GetOrderModel(Context.OrderId),
                        Context.DescriptionId == 0)
            };
            // Quote mode always disables groupings.
            groupingsModel.GroupingsSettings.ForceDisableGroupings = _isQuoteMode;
            // Existing values fill levels 1 and 2 from Kb1 and Kb2, and level 3 from Phase.
            if (firstDescription != null)
            {
                groupingsModel.Level1Value = firstDescription.Kb1;
                groupingsModel.Level2Value = firstDescription.Kb2;
                groupingsModel.Level3Value = firstDescription.Phase;
            }
            GroupingsBindableModel = groupingsModel;

            // All work here is synchronous, so an already-completed task is returned.
            return Task.FromResult(false);
        }

        private void EvaluateIsValid()
        {
            // Valid when the text is valid and either there is no picker, the picker has no
            // equipment, or the selected equipment is valid.
            IsValid = Text.IsValid && (EquipmentPickerViewModel == null || EquipmentPickerViewModel.Equipments.Count <= 0 || EquipmentPickerViewModel.SelectedEquipment.IsValid);
        }

        private async Task SaveAsync()
        {
            // Repeats the IsValid check so that a save never runs on invalid input.
            if (IsValid)
            {
                // If this reports that the start-date dialog applies, the save is passed to that
                // dialog as a callback. Only that path schedules notifications afterwards.
                var isSetRealStartDateDialogShown = await _orderManager.TrySetRealStartDateForOrderAsync(Context.OrderId, true, _syncHelper, Dialog);
                if (isSetRealStartDateDialogShown)
                {
                    await Content.SetRealStartDate.SetRealStartDateHelper.ShowSetRealStartDateDialog(Dialog, Context.OrderId, async () => await SaveDescriptionItem());
                    _eventNotificationService.ScheduleNotifications();
                }
                else
                {
                    await SaveDescriptionItem();
                }
            }
        }

        private async Task SaveDescriptionItem()
        {
            IsBusy = true;
            ModelChangeType updateType;

            DescriptionModel description;
            // An id of 0 creates a new model carrying both the order and quote ids from Context.
            // Otherwise the stored description is reloaded and its fields are overwritten.
            if (Context.DescriptionId == 0)
            {
                description = new DescriptionModel { OrderNumber = Context.OrderId, QuoteOrderId = Context.QuoteOrderId };
                updateType = ModelChangeType.Added;
            }
            else
            {
                description = _descriptionManager.GetDescription(Context.DescriptionId);
                updateType = ModelChangeType.Modified;
            }

            description.Date = Date;
            description.Text = Text.Value;
            description.Internal = Internal;
            description.Personal = Personal;

            // A nonzero selected equipment id is used and remembered as last used for this order.
            // A zero id falls back to the order's InstallationID if the order exists. With nothing
            // selected, quote mode uses the quote's installation, while order mode leaves the
            // model's current value.
            if (EquipmentPickerViewModel.SelectedEquipment.Value != null)
            {
                description.InstallationId = EquipmentPickerViewModel.SelectedEquipment.Value.Id;
                if (description.InstallationId != 0)
                {
                    _sharedPreferences.LastUsedEquipmentId = new LastUsedEquipmentModel(EquipmentPickerViewModel.SelectedEquipment.Value.Id, Context.OrderId);
                }
                else
                {
                    var orderModel = _orderManager.GetOrderModel(Context.OrderId);
                    if (orderModel != null)
                    {
                        description.InstallationId = orderModel.InstallationID;
                    }
                }
            }
            else if (_isQuoteMode)
            {
                description.InstallationId = _quoteOrder.InstallationId;
            }
            
            // Empty grouping levels are stored as empty strings rather than null.
            description.Kb1 = GroupingsBindableModel.Level1Value ?? string.Empty;
            description.Kb2 = GroupingsBindableModel.Level2Value ?? string.Empty;
            description.Phase = GroupingsBindableModel.Level3Value ?? string.Empty;

            _descriptionManager.SaveDescription(description);

            // Remembers the grouping values so later descriptions for the same order can reuse
            // them.
            GroupingsBindableModel.SaveLastUsedGroupingValuesForOrder(_sharedPreferences, Context.OrderId);

            // Editing, or working in one-description mode, returns to the previous page. Adding in
            // multi-description mode stays on the form instead.
            if (_oneDescriptionMode || updateType == ModelChangeType.Modified)
            {
                await Navigation.NavigateBackAsync();
            }
            else
            {
                // The status message is built before the reset because it quotes Text.Value, which
                // the reset then clears.
                SetStatusMessage();
                ResetForm(true);
            }

            // Reached after either branch, including after navigating back.
            IsBusy = false;
        }

        private void SetStatusMessage()
        {
            // Only multi-description mode reports what was just added.
            if (!_oneDescriptionMode)
            {
                StatusMessage = string.Format(SharedStrings.DescriptionDetails_StatusMessage, Text.Value);
            }
        }

        /// <summary>
        /// A partial reset, as used on first load, only sets the date to today. A full reset also
        /// clears the text and both flags, while keeping the equipment and grouping selections.
        /// </summary>
        private void ResetForm(bool fullReset = false)
        {
            Date = DateTime.Today;
            if (!fullReset) return;

            Text.Value = string.Empty;
            Internal = false;
            Personal = false;
        }
    }
}
