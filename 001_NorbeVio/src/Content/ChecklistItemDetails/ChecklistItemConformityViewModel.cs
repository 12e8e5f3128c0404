/*
 * Edits an order's conformity documentation: the regulations and standards that apply, the kind of
 * work, a flag for additional documentation and a free-text field. Picking a regulation or
 * standard appends its text to a comma-separated string instead of replacing it. The form is
 * valid, and Submit enabled, only while at least one of those two strings is non-empty.
 * OnInitializeAsync fills the fields from the order's document texts and its Dokumentinfo code.
 * Submitting may first pass through the real-start-date dialog, then writes the fields back to the
 * order model, marks the order changed and navigates back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Constants;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.SetRealStartDate;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.EventNotification;
using Newtonsoft.Json;

namespace NorbeVio.Content.ChecklistItemDetails
{
    public class ChecklistItemConformityViewModel : ContentViewModel<ChecklistItemConformityViewModelParameters>
    {
        /// <summary>
        /// Placed between entries when a picked value is appended to the regulation or standard
        /// string, and counted in the length check in AppendValue.
        /// </summary>
        private const string ValuesEnumerationSeparator = ", ";

        [JsonIgnore]
        private readonly IEventNotificationService _eventNotificationService;

        [JsonIgnore]
        private readonly IOrderManager _orderManager;

        [JsonIgnore]
        private readonly ISyncHelper _syncHelper;

        /// <summary>
        /// Copied from the navigation parameters in OnInitializeAsync. SaveConformityInfo and the
        /// real-start-date check on submit both use it, so it must be set before Submit can act on
        /// the right order.
        /// </summary>
        private int _orderId;
        private ObservableCollection<PickerItem> _regulationList;
        private ObservableCollection<PickerItem> _standardList;
        private List<PickerItem> _appliesToList;
        private PickerItem _selectedAppliesToItem;
        private bool _hasAdditionalDocumentation;
        private string _appliesToEditField;
        private string _regulationValue;
        private string _standardListValue;

        public int ValuesMaxLength => MaxLength.OrderDocumentText;

        public ObservableCollection<PickerItem> RegulationList
        {
            get => _regulationList;
            set => SetField(ref _regulationList, value);
        }

        public PickerItem SelectedRegulationValue
        {
            // The getter always returns null, so no pick is held as the selection. Each non-null
            // assignment adds one more entry to RegulationValue.
            get => null;
            set
            {
                if (value != null)
                {
                    RegulationValue = AppendValue(_regulationValue, value.Text);
                }
            }
        }

        public ObservableCollection<PickerItem> StandardList
        {
            get => _standardList;
            set => SetField(ref _standardList, value);
        }

        public PickerItem SelectedStandardValue
        {
            // As with the regulation picker, the getter is always null and each non-null pick
            // appends to StandardListValue.
            get => null;
            set
            {
                if (value != null)
                {
                    StandardListValue = AppendValue(_standardListValue, value.Text);
                }
            }
        }

        /// <summary>
        /// Invalid only when both strings are null or empty. The setters of both values raise
        /// change notifications for this property and then re-run EvaluateIsValid.
        /// </summary>
        public bool RegulationsAndStandardsInvalid => string.IsNullOrEmpty(StandardListValue) && string.IsNullOrEmpty(RegulationValue);

        /// <summary>
        /// Returns the current string with the text appended after the separator, or just the text
        /// when the current string is empty. If the result would not fit, the current string comes
        /// back unchanged and the pick is dropped.
        /// </summary>
        private string AppendValue(string standardListValue, string text)
        {
            // The separator's length is counted even when the current string is empty, and the sum
            // must be strictly below the limit. For example, current length 10 plus text 5 plus
            // separator 2 gives 17, which appends only if ValuesMaxLength exceeds 17.
            if ((standardListValue?.Length ?? 0) + text.Length + ValuesEnumerationSeparator.Length < ValuesMaxLength)
            {
                return !string.IsNullOrEmpty(standardListValue) ? standardListValue + ValuesEnumerationSeparator + text : text;
            }

            return standardListValue;
        }

        public List<PickerItem> AppliesToList
        {
            get => _appliesToList;
            set => SetField(ref _appliesToList, value);
        }

        public PickerItem SelectedAppliesToItem
        {
            get => _selectedAppliesToItem;
            set => SetField(ref _selectedAppliesToItem, value);
        }

        public bool HasAdditionalDocumentation
        {
            get => _hasAdditionalDocumentation;
            set => SetField(ref _hasAdditionalDocumentation, value);
        }

        public string AppliesToEditField
        {
            get => _appliesToEditField;
            set => SetField(ref _appliesToEditField, value);
        }

        public string StandardListValue
        {
            get => _standardListValue;
            set
            {
                // SetField returns true only when the value changed, so validity is re-evaluated
                // only on a real change.
                if (SetField(ref _standardListValue, value))
                {
                    OnPropertyChanged(nameof(RegulationsAndStandardsInvalid));
                    EvaluateIsValid();
                }
            }
        }

        public string RegulationValue
        {
            get => _regulationValue;
            set
            {
                if (SetField(ref _regulationValue, value))
                {
                    OnPropertyChanged(nameof(RegulationsAndStandardsInvalid));
                    EvaluateIsValid();
                }
            }
        }

        public ICommand CancelCommand { get; set; }

        public ICommand SubmitCommand { get; set; }

        public ChecklistItemConformityViewModel(IOrderManager orderManager, ISyncHelper syncHelper, IEventNotificationService eventNotificationService)
        {
            _eventNotificationService = eventNotificationService;
            _orderManager = orderManager;
            _syncHelper = syncHelper;

            CancelCommand = new CustomCommand(async () =>
            {
                await Navigation.NavigateBackAsync();
            });

            // The second delegate gates Submit on IsValid. The IsValidChanged handler below
            // re-queries it whenever validity flips.
            SubmitCommand = new CustomCommand(
                async () =>
                {
                    await OnSubmitAsync();
                }, () => IsValid);

            IsValidChanged += (sender, args) =>
            {
                SubmitCommand.RaiseCanExecuteChanged();
            };

            // These keys only order the entries. Matching against stored orders and saving both
            // use the entry's Text, not its key.
            RegulationList = new ObservableCollection<PickerItem>
            {
                new PickerItem(0, SharedStrings.ChecklistItemConformity_Regulation_Fel),
                new PickerItem(1, SharedStrings.ChecklistItemConformity_Regulation_Fef),
                new PickerItem(2, SharedStrings.ChecklistItemConformity_Regulation_Fea),
                new PickerItem(3, SharedStrings.ChecklistItemConformity_Regulation_Feu),
                new PickerItem(4, SharedStrings.ChecklistItemConformity_Regulation_Feb91),
                new PickerItem(5, SharedStrings.ChecklistItemConformity_Regulation_Feb88),
                new PickerItem(6, SharedStrings.ChecklistItemConformity_Regulation_Mea)
            };

            StandardList = new ObservableCollection<PickerItem>
            {
                new PickerItem(0, SharedStrings.ChecklistItemConformity_Standard_Nek7002016),
                new PickerItem(1, SharedStrings.ChecklistItemConformity_Standard_Nek4002022),
                new PickerItem(2, SharedStrings.ChecklistItemConformity_Standard_Nek4002018),
                new PickerItem(3, SharedStrings.ChecklistItemConformity_Standard_Nek4002014),
                new PickerItem(4, SharedStrings.ChecklistItemConformity_Standard_Nek4002010),
                new PickerItem(5, SharedStrings.ChecklistItemConformity_Standard_Nek4002006),
                new PickerItem(6, SharedStrings.ChecklistItemConformity_Standard_Nek4402006),
                new PickerItem(7, SharedStrings.ChecklistItemConformity_Standard_Nek4002002),
                new PickerItem(8, SharedStrings.ChecklistItemConformity_Standard_Nek4001998),
                new PickerItem(9, SharedStrings.ChecklistItemConformity_Standard_Nek410),
                new PickerItem(10, SharedStrings.ChecklistItemConformity_Standard_Nek501311),
                new PickerItem(11, SharedStrings.ChecklistItemConformity_Standard_Nek501317),
                new PickerItem(12, SharedStrings.String1ChecklistItemConformity_Standard_En),
                new PickerItem(13, SharedStrings.ChecklistItemConformity_Standard_Nek602041)
            };

            // Unlike the other two lists, these keys matter. SaveConformityInfo stores the key as
            // the last decimal digit of DocumentInfo, and OnInitializeAsync matches that digit
            // back to an entry.
            AppliesToList = new List<PickerItem>
            {
                new PickerItem(0, SharedStrings.ChecklistItemConformity_AppliesTo_Electrical),
                new PickerItem(1, SharedStrings.ChecklistItemConformity_AppliesTo_Alternation),
                new PickerItem(2, SharedStrings.ChecklistItemConformity_AppliesTo_MajorUpgrade),
                new PickerItem(3, SharedStrings.ChecklistItemConformity_AppliesTo_MinorUpgrade),
                new PickerItem(4, SharedStrings.ChecklistItemConformity_AppliesTo_Maintenance)
            };

            // Sets the initial state. Both strings are empty here, so the form starts invalid and
            // Submit disabled.
            EvaluateIsValid();
        }

        protected override Task OnInitializeAsync()
        {
            _orderId = Context.OrderId;

            var _order = _orderManager.GetOrder(_orderId);
            // With a null order, the lifted comparison null >= 0 is false, so null is assigned and
            // nothing is appended. A matching entry's text is appended to the still-empty
            // RegulationValue.
            SelectedRegulationValue = _order?.Dokumentinfo >= 0 && !string.IsNullOrEmpty(_order.DokumentTekst1)
                                          ? RegulationList.FirstOrDefault(item => item.Text == _order.DokumentTekst1)
                                          : null;

            // The getter always returns null, so this branch runs whenever DokumentTekst1 is
            // non-empty. RegulationValue therefore ends up as the stored text whether or not it
            // matched a picker entry.
            if (SelectedRegulationValue == null && !string.IsNullOrEmpty(_order?.DokumentTekst1))
            {
                // Valu was mannualy inserted.
                RegulationValue = _order.DokumentTekst1;
            }

            // The same pattern as the regulation, applied to DokumentTekst2 and the standard list.
            SelectedStandardValue = _order?.Dokumentinfo >= 0 && !string.IsNullOrEmpty(_order.DokumentTekst2)
                                        ? StandardList.FirstOrDefault(item => item.Text == _order.DokumentTekst2)
                                        : null;

            if (SelectedStandardValue == null && !string.IsNullOrEmpty(_order?.DokumentTekst2))
            {
                // Valu was mannualy inserted.
                StandardListValue = _order.DokumentTekst2;
            }

            // The kind of work is the last decimal digit of Dokumentinfo. An unknown digit falls
            // back to AppliesToList[4], as does a missing order.
            SelectedAppliesToItem = _order == null
                                        ? AppliesToList[4]
                                        : AppliesToList.FirstOrDefault(item => (int)item.Key == _order.Dokumentinfo % 10) ?? AppliesToList[4];

            // Reads the thousands digit of Dokumentinfo. For example, 1003 % 10000 / 1000 = 1
            // gives true, and 1003 % 10 = 3 selects AppliesToList[3]. A negative code yields a
            // negative remainder, so no key matches and the fallback is used.
            HasAdditionalDocumentation = _order != null && ((_order.Dokumentinfo % 10000) / 1000) > 0;

            AppliesToEditField = _order == null ? string.Empty : _order.DokumentTekst3;

            // The view model needs no asynchronous work here, so a completed task is returned.
            return Task.FromResult(false);
        }

        private async Task OnSubmitAsync()
        {
            // When this returns true, saving is handed to the real-start-date dialog helper as a
            // callback. Notifications are scheduled only on that path; otherwise the order is
            // saved directly.
            if (await _orderManager.TrySetRealStartDateForOrderAsync(_orderId, true, _syncHelper, Dialog))
            {
                await SetRealStartDateHelper.ShowSetRealStartDateDialog(Dialog, _orderId, async () =>
                {
                    await SaveConformityInfo();
                });
                
                _eventNotificationService.ScheduleNotifications();
            }
            else
            {
                await SaveConformityInfo();
            }
        }

        private void EvaluateIsValid()
        {
            var hasFilledRegulation = !RegulationsAndStandardsInvalid;
            IsValid = hasFilledRegulation;
        }

        /// <summary>
        /// Overwrites the whole DocumentInfo code with the applies-to key plus 1000 when additional
        /// documentation is set, so any other digits the order held are lost. For example, key 2
        /// with the flag gives 1002, which OnInitializeAsync reads back as AppliesToList[2] and
        /// true. SelectedAppliesToItem must be non-null, which initialization guarantees through
        /// its fallback.
        /// </summary>
        private async Task SaveConformityInfo()
        {
            var order = _orderManager.GetOrderModel(_orderId);
            order.DocumentText1 = RegulationValue;
            order.DocumentText2 = StandardListValue;
            order.DocumentInfo = (int)SelectedAppliesToItem.Key + (HasAdditionalDocumentation ? 1000 : 0);
            order.DocumentText3 = AppliesToEditField;

            _orderManager.SaveOrderModel(order);
            // Flags the order after the model is saved, then leaves the screen.
            _orderManager.MarkOrderAsChanged(_orderId);
            await Navigation.NavigateBackAsync();
        }
    }

    /// <summary>
    /// Navigation payload carrying the order whose conformity info is edited. OnInitializeAsync
    /// reads it through Context.
    /// </summary>
    public class ChecklistItemConformityViewModelParameters
    {
        public ChecklistItemConformityViewModelParameters(int orderId)
        {
            OrderId = orderId;
        }

        public int OrderId { get; private set; }
    }
}
