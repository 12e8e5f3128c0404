/*
 * Wraps one checklist item or service task model for display in a list. Most members are read-only
 * bindable properties over the model, and many are excluded from JSON. Changes raised by the model
 * are passed on as property notifications. Taps go to a state behavior object, which decides the
 * next checkbox state. The constructor calls Initialize, which stores the model and the behavior,
 * subscribes to the model's ModelPropertyChanged and computes the discrepancy text before the row
 * is shown. RaiseAllPropertiesChanged recomputes that text and then refreshes every binding.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Content.CommonItemContent.StateBehaviors;
using NorbeVio.Controls;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.Graphics;
using NorbeVio.Shared;
using Newtonsoft.Json;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.CommonItemContent
{
    public class CommmonItemContentItemViewModel : BaseListItemViewModel
    {
        private CommonItemContentItemModel _model;
        private BaseItemStateBehavior _stateBehavior;
        private HistoricalInfo _historicalInfo;
        private string _discrepancyText;

        public enum CommmonItemTypeEnum
        {
            ChecklistItem,
            ServiceTask
        }

        /// <summary>
        /// Assigned once in the constructor; as a plain field it raises no change notification.
        /// </summary>
        public CommmonItemTypeEnum CommmonItemType;

        [JsonIgnore]
        public CommonItemContentItemModel Model
        {
            get => _model;
            private set => _model = value;
        }

        public bool ReadOnly { get; set; }
        public int Id => Model.Id;
        public int Position => Model.Position;

        [JsonIgnore]
        public bool IsSubitemEnabled => Model.IsSubitemEnabled;

        [JsonIgnore]
        public bool IsDone => Model.IsDone;
        public string Title => Model.CommonItemName;

        [JsonIgnore]
        public string GroupName => Model.GroupName;

        [JsonIgnore]
        public bool HasGroupName => !string.IsNullOrEmpty(GroupName);
        [JsonIgnore]
        public bool IsSubitem => Model.IsSubitem;

        [JsonIgnore]
        public string Description => Model.Description;

        /// <summary>
        /// Only null counts as missing here, so an empty description still reports true, unlike
        /// HasGroupName, which also treats empty as missing.
        /// </summary>
        [JsonIgnore]
        public bool HasDescription => Description != null;

        [JsonIgnore]
        public bool MustFillFirst => Model.MustFillFirst;

        /// <summary>
        /// Shown only for non-header items without the must-fill-first flag that are still unfilled
        /// and either require a value or are a radio-button type. For example, an empty item with
        /// ItemValueRequired true shows the icon, and it hides once ItemIsFilled becomes true.
        /// Bindings learn of changes only when the model raises State.
        /// </summary>
        [JsonIgnore]
        public bool ShowMandatoryIcon => !IsHeader && !MustFillFirst && IsEmpty && (ItemValueRequired || CommonItemContentItemModel.IsRadiobuttonType(Type));

        [JsonIgnore]
        public string Instructions => Model.Instructions;

        [JsonIgnore]
        public string InstructionsURL => Model.InstructionsURL;

        [JsonIgnore]
        public string InstructionsImagePath => Model.InstructionsImagePath;

        [JsonIgnore]
        public byte[] InstructionsImage => Model.InstructionsImage;

        [JsonIgnore]
        public bool ServiceTaskHasPicture => Model.ServiceTaskHasPicture;

        [JsonIgnore]
        public double? MeasuringValue
        {
            get => Model.MeasuringValue;
            set
            {
                // Writes straight through to the model; no notification is raised from this view
                // model.
                Model.MeasuringValue = value;
            }
        }

        [JsonIgnore]
        public string Units => Model.Units;

        public ChecklistItemType Type => Model.Type;

        [JsonIgnore]
        public bool AdditionalInfoRequired => Model.AdditionalInfoRequired;

        [JsonIgnore]
        public bool MeasuringValueRequired => Model.MeasuringValueRequired;

        [JsonIgnore]
        public bool ItemValueRequired => Model.ItemValueRequired;

        [JsonIgnore]
        public bool ListSelectionRequired => Model.ListSelectionRequired;

        [JsonIgnore]
        public bool HasAdditionalInfo => !string.IsNullOrWhiteSpace(AdditionalInfo);

        [JsonIgnore]
        public string AdditionalInfo
        {
            get => Model.AdditionalInfo;
            set
            {
                Model.AdditionalInfo = value;
                // HasAdditionalInfo is derived from this value and has no setter of its own, so
                // bindings to it need this explicit notice.
                OnPropertyChanged("HasAdditionalInfo");
            }
        }

        [JsonIgnore]
        public bool StateIconVisible => HasAdditionalInfo || MustFillFirst;

        public string State
        {
            get => Model.State;
            set => Model.State = value;
        }

        public bool IsHeader => Type == ChecklistItemType.Header;

        public string ChecklistItemTypeIcon => GetChecklistItemTypeIcon();

        /// <summary>
        /// Asks the behavior on every read; bindings re-read it when the model raises State.
        /// </summary>
        [JsonIgnore]
        public CheckboxState StateType => _stateBehavior.GetCurrentCheckboxState();

        /// <summary>
        /// A new command instance is built on each read of the property.
        /// </summary>
        public ICommand ChangeStateCommand => new CustomCommand(async () => await OnChangeStateCommand());

        public void UpdateDiscrepancyText()
        {
            // Zero means no discrepancy is selected. Otherwise the text of the matching
            // discrepancy item is used, and it ends up null when the list is missing or no item
            // has that id.
            if (Model.ServiceTaskDiscrepancyId != 0)
            {
                DiscrepancyText = Model?.ServiceTaskDiscrepancyItems?.FirstOrDefault(x => x.Id == Model.ServiceTaskDiscrepancyId)?.Text;
            }
            else
            {
                DiscrepancyText = null;
            }
        }

        public string DiscrepancyText
        {
            get => _discrepancyText;
            set => SetField(ref _discrepancyText, value);
        }

        private async Task OnChangeStateCommand()
        {
            // Taps are ignored on read-only rows and on subitems whose subitem input is disabled.
            if (ReadOnly || (IsSubitem && !IsSubitemEnabled))
            {
                return;
            }

            await _stateBehavior.ChangeState();
        }

        /// <summary>
        /// The base receives null; all item state comes from Initialize.
        /// </summary>
        public CommmonItemContentItemViewModel(CommonItemContentItemModel model, BaseItemStateBehavior stateBehavior, bool readOnly, CommmonItemTypeEnum commmonItemType) : base(null)
        {
            CommmonItemType = commmonItemType;
            Initialize(model, stateBehavior, readOnly);
        }

        public void Initialize(CommonItemContentItemModel model, BaseItemStateBehavior stateBehavior, bool readOnly)
        {
            Model = model;
            ReadOnly = readOnly;

            _stateBehavior = stateBehavior;

            // Keeps the view model's notifications in step with later model changes.
            model.ModelPropertyChanged += OnModelValueChanged;
            UpdateDiscrepancyText();
        }

        public void RaiseAllPropertiesChanged()
        {
            UpdateDiscrepancyText();
            // An empty property name tells bindings that every property has changed. The
            // discrepancy text is recomputed first so the refresh picks up the current value.
            OnPropertyChanged(string.Empty);
        }

        private void OnModelValueChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only State and Description are relayed; other model property changes raise nothing
            // here.
            switch (e.PropertyName)
            {
                case "State":
                    OnPropertyChanged("StateType");
                    OnPropertyChanged("MustFillFirst");
                    OnPropertyChanged("ShowMandatoryIcon");
                    break;

                case "Description":
                    OnPropertyChanged("Description");
                    break;
            }
        }

        [JsonIgnore]
        public bool IsEmpty => !Model.ItemIsFilled;

        [JsonIgnore]
        public int DependencyId => Model.DependencyId;

        /// <summary>
        /// Headers never report historical info, even when a value has been assigned.
        /// </summary>
        [JsonIgnore]
        public bool HasHistoricalInfo => !IsHeader && _historicalInfo != null;

        [JsonIgnore]
        public HistoricalInfo HistoricalInfo
        {
            get => _historicalInfo;
            set
            {
                // HasHistoricalInfo is raised only when SetField reports that the value changed.
                if (SetField(ref _historicalInfo, value))
                {
                    OnPropertyChanged("HasHistoricalInfo");
                }
            }
        }

        /// <summary>
        /// Maps the item type to an icon resource from ListItem; any type without a case gets an
        /// empty string.
        /// </summary>
        public string GetChecklistItemTypeIcon()
        {
            switch (Type)
            {
                case ChecklistItemType.Header:
                    return ListItem.ChecklistTypeHeader;

                case ChecklistItemType.CarriedoutNotrelevant:
                    return ListItem.ChecklistTypeCarriedoutNotrelevant;

                case ChecklistItemType.YesNoNotrelevant:
                    return ListItem.ChecklistTypeYesNoNotrelevant;

                case ChecklistItemType.OkDiscrepancy:
                    return ListItem.ChecklistTypeOkDiscrepancy;

                case ChecklistItemType.Text:
                    return ListItem.ChecklistTypeText;

                case ChecklistItemType.List:
                    return ListItem.ChecklistTypeList;

                case ChecklistItemType.Numeric:
                    return ListItem.ChecklistTypeNumeric;

                case ChecklistItemType.Date:
                    return ListItem.ChecklistTypeDate;

                default:
                    return "";
            }
        }
    }
}
