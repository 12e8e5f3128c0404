using NorbeVio.Bll.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Managers;
using NorbeVio.Core.Helpers;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.XmlModels.EquipmentHistory;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Models
{
    //Flyttet fra Domain til Bll av hensyn til hvordan State og Description fungerer.
    //Endres raskest med å flytte tilbake igjen.
    public class CommonItemContentItemModel
    {
        /// <summary>
        /// Date format only
        /// </summary>
        private const string OnlyDateFormat = "d";
        /// <summary>
        /// Date format with time (24h)
        /// </summary>
        private const string DateWithTimeFormat = "g";
        private string _state;
        /// <summary>
        /// Type from TaskServiceTask
        /// </summary>
        public int ServiceTaskTaskType;
        /// <summary>
        /// Picture bytes
        /// </summary>
        private byte[] _picture;
        /// <summary>
        /// Description
        /// </summary>
        private string _description;

        /// <summary>
        /// konstruktør - tar imot Sluttkontroll og fyller en Domenemodell
        /// </summary>
        /// <param name="entity">Rad i Database</param>
        public CommonItemContentItemModel(Sluttkontroll entity)
        {
            CommonItemName = entity.Tekst;
            IsSubitem = entity.Nivaa == 1;
            Mandatory = entity.Regler.HasFlag(ReglerFlags.ICanBeMandatory);

            // NumHeltall 0 means the value is stored as a double and 1 means an integer, so any
            // nonzero value is treated as integer.
            StoreAsDouble = entity.NumHeltall == 0; //0 is double, 1 is integer
            MinimumValue = entity.NumMin;
            MaximumValue = entity.NumMaks;
            AdditionalInfoRequired = entity.Regler.HasFlag(ReglerFlags.CommentIsMandatory);
            MeasuringValueRequired = entity.Regler.HasFlag(ReglerFlags.NumericInputIsMandatory);

            ItemValueRequired = entity.Regler.HasFlag(ReglerFlags.ValueIsMandatory);
            ListSelectionRequired = entity.ListevalgKreves;//Updated as part of script V39.42/V39.15
            // DatoKlokkeslett 0 means date only; any other value makes TimeValue descriptions show
            // the time as well.
            OnlyDate = entity.DatoKlokkeslett == 0;
            Units = entity.Enhet;
            IsDescriptionRequired = entity.Regler.HasFlag(ReglerFlags.CommentIsMandatoryInFinishingTask);
            IsMaterialAndHourApproveNeeded = entity.Regler.HasFlag(ReglerFlags.ShowMaterialsAndHoursForDiscrepancyInputWithHandheld);

            Instructions = entity.Instruks;
            //Image from Url
            InstructionsImagePath = entity.InstruksBildeFile;
            //Image from Database
            InstructionsImage = entity.InstruksBilde;

            // AktiverGruppeRespons 0 means subitems are always enabled; any other value is the
            // parent state that enables them (see IsSubitemEnabled).
            SubitemsAllwaysEnabled = entity.AktiverGruppeRespons == 0; //If parent group has value 0, checklist parser assumes subitems should always be enabled
            DependencyId = entity.DependencyID;

            Id = entity.id;
            ItemActivationState = entity.AktiverGruppeRespons;
            Position = entity.Pos;

            // DependencyParentState is never set by this constructor, so for a dependent item the
            // filter compares against null and PickerValues keeps only entries without a
            // DependencyValue.
            FillPickerValues(listItems: entity.Liste);
        }
        /// <summary>
        /// constructor - creation items from ServicetaskAction
        /// </summary>
        /// <param name="entity">row from Database</param>
        /// <param name="discrepancyItems">Items for Discrepency list</param>
        public CommonItemContentItemModel(VOrderServiceTaskList entity, List<PickerItemModel> discrepancyItems)
        {
            //Checklist properties
            Type = entity.DataType;
            CommonItemName = entity.TaskName;
            ServiceTaskTaskType = entity.FR_TaskType;
            ServiceTaskDiscrepancyItems = discrepancyItems;
            IsSubitem = entity.Subitem;

            StoreAsDouble = !entity.IsInteger;
            MinimumValue = entity.MinValue;
            MaximumValue = entity.MaxValue;
            AdditionalInfoRequired = entity.InfoRequired;
            MeasuringValueRequired = entity.MeasuringValueRequired;
            ListSelectionRequired = entity.ListSelectionRequired;
            OnlyDate = !entity.IncludeTime;
            Units = entity.MeasuringUnit;
            Instructions = entity.TaskInstruction;
            InstructionsImagePath = entity.TaskInstructionPictureFile;
            InstructionsURL = entity.TaskInstructionURL;

            SubitemsAllwaysEnabled = entity.ActivateSubitemValue == 0;
            DependencyId = entity.DependencyID;
            Id = entity.ID_OrderTask;

            ItemActivationState = entity.ActivateSubitemValue;
            Position = entity.Position;
            GroupName = entity.TaskListName;

            AdditionalInfo = entity.Comment;
            ServiceTaskPicturePath = entity.PictureFile;
            ServiceTaskHasPicture = !string.IsNullOrEmpty(ServiceTaskPicturePath);
            ServiceTaskDiscrepancyId = entity.FR_DiscrepancyType;

            ItemValueRequired = entity.InputRequired;

            // State has to be set before MeasuringValue is checked below, because ItemIsFilled and
            // StateNumeric both read State.
            State = UpdateStateFromServiceTask(entity.Result, entity.TaskStatus, entity.DataType);
            MeasuringValue = entity.MeasuringValue;

            // IF DOUBLE AND IF 0 AND NOT MANDATORY AND "IS FILLED IS FALSE" -> MEASURE = NONE
            if (MeasuringValue == 0.0)
            {
                if ((Type != ChecklistItemType.SingleSelection &&
                    Type != ChecklistItemType.MultiSelection3 &&
                    Type != ChecklistItemType.MultiSelection4) && !ItemIsFilled)
                {
                    MeasuringValue = null;
                }
                //IF RADIOBUTTON AND IF (= NOT RELEVANT OR NOT DONE) -> MEASURE = NONE
                else if ((Type == ChecklistItemType.SingleSelection && StateNumeric != 2) ||
                    (Type == ChecklistItemType.MultiSelection3 && StateNumeric != 1) ||
                    (Type == ChecklistItemType.MultiSelection4 && StateNumeric != 1))
                {
                    MeasuringValue = null;
                }
            }
            // This runs last so that DependencyId is already set when FillPickerValues picks the
            // unfiltered or filtered path.
            FillPickerValues(entity.ListItems);
        }
        /// <summary>
        /// get Checklist items 
        /// </summary>
        /// <param name="blobByteArray">list byte array</param>
        private List<CommonItemListValue> GetListValues(byte[] blobByteArray)
        {
            // Each parsed row becomes one list value. A row with one field is a plain value, a row
            // with two fields also carries a dependency value, and rows of any other length are
            // dropped.
            string[][] parsedBytes = BlobParser.ParseBlob(blobByteArray, true);
            List<CommonItemListValue> values = new List<CommonItemListValue>();
            foreach (string[] item in parsedBytes)
            {
                if (item.Length == 1)
                {
                    values.Add(new CommonItemListValue { Value = item[0] });
                }
                if (item.Length == 2)
                {
                    values.Add(new CommonItemListValue { Value = item[0], DependencyValue = item[1] });
                }
            }
            return values;
        }
        /// <summary>
        /// Fiels value in PickerValues and AllPickerValues properties
        /// </summary>
        /// <param name="listItems">Checklist items</param>
        private void FillPickerValues(byte[] listItems)
        {
            // AllPickerValues and PickerValues each get their own parsed list, so reassigning
            // PickerValues later never changes AllPickerValues.
            AllPickerValues = GetListValues(listItems);
            if (DependencyId == 0)
            {
                PickerValues = GetListValues(listItems);
            }
            else
            {
                string parentState = DependencyParentState;
                //Checklists controls how to filter the list items
                PickerValues = FilterChecklistValues(parentState, GetListValues(listItems));
            }
        }

        /// <summary>
        /// Filters out false items that is parent and dependent
        /// </summary>
        /// <param name="state">Parent state</param>
        /// <param name="checklistValuesValue">Checklist items from parent</param>
        /// <returns>Collection of filtered items</returns>
        public static List<CommonItemListValue> FilterChecklistValues(string state, IEnumerable<CommonItemListValue> checklistValuesValue)
        {
            // Matching ignores case. A null state matches only entries whose DependencyValue is
            // null, so an empty list results when every entry has a dependency value.
            return checklistValuesValue.Where(value => string.Equals(state, value.DependencyValue, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        /// <summary>
        /// Updates all dependent items state with call back function to the client to save the updated items
        /// </summary>
        /// <param name="allItems">All the checklist items</param>
        /// <param name="changedItem">The item that has been changed</param>
        /// <param name="saveCallback">Callback</param>
        public static void UpdateDependentItems(IReadOnlyCollection<CommonItemContentItemModel> allItems, CommonItemContentItemModel changedItem, Action<CommonItemContentItemModel> saveCallback)
        {
            foreach (CommonItemContentItemModel item in allItems)
            {
                // Only direct dependents of changedItem are visited; dependents of those
                // dependents are not walked here.
                if (item.DependencyId == changedItem.Id)
                {
                    // A dependent item is touched only when the parent's new state is not one of
                    // its currently shown values.
                    CommonItemListValue value = item.PickerValues.FirstOrDefault(pv => string.Equals(pv.Value, changedItem.State, StringComparison.OrdinalIgnoreCase));
                    if (value == null)
                    {
                        //Clear selection for the dependant item if what's selected on the parent doesn't match a dependant value
                        //this will as a sideeffect also make the dependant items below highlighted

                        //Check if old state displayed because parent state almost equals dependency value
                        bool chosenValueCausedOriginalValueToBeShown = item.AllPickerValues.Any(value1 => string.Equals(value1.Value, item.State, StringComparison.OrdinalIgnoreCase));

                        // The state is cleared only when it is one of the item's own list values;
                        // any other state is kept as it is.
                        item.State = chosenValueCausedOriginalValueToBeShown ? string.Empty : item.State;
                        item.ReloadDescription();
                        item.ReloadState();
                        // The save runs before PickerValues is re-filtered, so the callback sees
                        // the previous filtered list.
                        saveCallback.Invoke(item);

                        //Update the actual filtered value displayed on the checklist item
                        item.PickerValues = FilterChecklistValues(changedItem.State, item.AllPickerValues);
                    }
                }
            }
        }
        /// <summary>
        /// Updates all dependent group items state with call back function to the client to save the updated items
        /// </summary>
        /// <param name="allItems">All the checklist items</param>
        /// <param name="changedItem">The item that has been changed</param>
        /// <param name="saveCallback">Callback</param>
        public static void UpdateDependentSubitems(IReadOnlyCollection<CommonItemContentItemModel> allItems, CommonItemContentItemModel changedItem, Action<CommonItemContentItemModel> saveCallback)
        {
            // If item is subitem, no need to update other items, as these already are updated by the group item update
            if (changedItem.IsSubitem) return;
            // Subitems are the run of IsSubitem items directly after changedItem in collection
            // order. This relies on allItems being ordered with each group followed by its
            // subitems; if changedItem is absent, the list is empty.
            var subitems = allItems.SkipWhile(item => item != changedItem).Skip(1).TakeWhile(item => item.IsSubitem).ToList();
            foreach (var subitem in subitems)
            {
                bool save = false;
                if (!subitem.IsSubitemEnabled)
                {
                    //Show not relevant
                    if (IsRadiobuttonType(subitem.Type))
                    {
                        // "3" is written as the not-relevant state for radio items, and the
                        // discrepancy is reset to 0, which is the "No selection" entry.
                        subitem.State = "3";
                        subitem.ServiceTaskDiscrepancyId = 0;
                        save = true;
                    }
                    else
                    {
                        subitem.State = string.Empty;
                        save = true;
                    }
                }
                else
                {
                    //Moved from XAML to BLL
                    //Parent is group and active and has "no selection"
                    // Clear "not relevant" on subitems only if parent group is "none selected" and subitems are enabled.
                    if (!changedItem.SubitemsAllwaysEnabled && subitem.StateNumeric == (int)RelevanceStates.NotRelevant)
                    {
                        subitem.State = string.Empty;
                    }

                    save = true;
                }

                if (save)
                {
                    // State has possibly been changed
                    subitem.ReloadDescription();
                    subitem.ReloadState();
                }
                // Every subitem is saved, including those whose state did not change.
                saveCallback.Invoke(subitem);
            }
        }

        /// <summary>
        /// Is checklist of type Radiobuttons.
        /// </summary>
        /// <param name="type">Type of checklist</param>
        /// <returns>Returns true for radiobuttons type</returns>
        public static bool IsRadiobuttonType(ChecklistItemType type)
        {
            return type == ChecklistItemType.SingleSelection
                || type == ChecklistItemType.MultiSelection3
                || type == ChecklistItemType.MultiSelection4;
        }
        /// <summary>
        /// handle ExtendedResult and TaskState
        /// </summary>
        /// <param name="result">Extended result value the normal values comes from TaskState field of the task</param>
        /// <param name="taskStatus">task Status</param>
        /// <param name="dataType">Item type </param>
        /// <returns>Value used for state</returns>
        public static string UpdateStateFromServiceTask(string result, int taskStatus, ChecklistItemType dataType)
        {
            // A non-empty Result takes precedence over the numeric status. The status is used only
            // for MultiSelection4, and every other type falls back to an empty state.
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            return dataType == ChecklistItemType.MultiSelection4 ? taskStatus.ToString() : "";
        }

        /// <summary>
        /// constructor - creation items from equipment checklist history
        /// </summary>
        /// <param name="item">Checklist item from history</param>
        public CommonItemContentItemModel(ChecklistDataHistoryModel.ChecklistItem item)
        {
            Id = item.Id;
            Position = item.Pos;
            // Setting State raises ModelPropertyChanged and rebuilds Description, but no handler
            // can be attached yet inside the constructor.
            State = item.State;
            MeassuringInfo meassuringInfo = item.MeassuringInfo;
            // meassuringInfo must be non-null, otherwise this throws.
            MeasuringValue = meassuringInfo.MeasuringValue;
            AdditionalInfo = meassuringInfo.AdditionalInfo;
            Type = (ChecklistItemType)item.Datatype;
            Units = item.Unit;
        }

        /// <summary>
        /// constructor - creation items from service task item
        /// </summary>
        /// <param name="item">Service task item</param>
        /// <param name="discrepancyItems">Items for Discrepency list</param>
        public CommonItemContentItemModel(ServiceTaskItemModel item, List<PickerItemModel> discrepancyItems)
        {
            Id = item.Id;
            Type = item.DataType;
            // Items without type and result but with a status are handled as four-choice items
            if (Type == ChecklistItemType.Group && item.Result == null && item.State > 0)
            {
                Type = ChecklistItemType.MultiSelection4;
            }
            State = UpdateStateFromServiceTask(item.Result, item.State, Type);
            MeasuringValue = item.MeasuringValue;
            AdditionalInfo = item.Comment;
            Units = item.Units;
            ServiceTaskDiscrepancyItems = discrepancyItems;
            ServiceTaskDiscrepancyId = item.DiscrepancyId;
        }

        public int Id { get; }
        public int Position { get; set; }
        public string CommonItemName { get; }
        public string State
        {
            get
            {
                return _state;
            }
            set
            {
                // Assigning the same value does nothing, so neither the event nor the description
                // reload runs; callers use ReloadState/ReloadDescription to force them.
                if (_state != value)
                {
                    _state = value;
                    OnModelPropertyChanged("State");
                    ReloadDescription();
                }
            }
        }

        public CommonItemContentItemModel Parent { get; internal set; }
        public string GroupName { get; set; }
        public ChecklistItemType Type { get; set; }
        public bool IsSubitem { get; }
        public bool Mandatory { get; }
        public string AdditionalInfo { get; set; }
        public double? MeasuringValue { get; set; }
        public bool StoreAsDouble { get; }
        public double MinimumValue { get; }
        public double MaximumValue { get; }
        public bool AdditionalInfoRequired { get; }
        public bool MeasuringValueRequired { get; }
        public bool ItemValueRequired { get; }
        public bool ListSelectionRequired { get; }
        public bool OnlyDate { get; }
        public string Units { get; }
        public List<CommonItemListValue> PickerValues { get; set; }
        public IReadOnlyCollection<CommonItemListValue> AllPickerValues { get; set; }
        public bool SubitemsAllwaysEnabled { get; }
        public int ItemActivationState { get; }

        public string Instructions { get; }

        public string InstructionsURL { get; }
        public string InstructionsImagePath { get; }
        public byte[] InstructionsImage { get; }

        public int DependencyId { get; }
        public string DependencyParentState { get; set; }
        public ChecklistMaterialAndHoursInfo MaterialAndHoursInfo { get; set; }
        public CommonItemContentModel ChecklistModel { get; internal set; }

        // Used by checklist UI, clients
        public bool MustFillFirst => Mandatory && string.IsNullOrEmpty(State);
        /// <summary>
        /// Gets a value indicating whether the description is required.
        /// </summary>
        public bool IsDescriptionRequired { get; }
        public bool IsMaterialAndHourApproveNeeded { get; }

        // Used by timeplaning, clients
        public List<PickerItemModel> ServiceTaskDiscrepancyItems { get; set; }
        public int ServiceTaskDiscrepancyId { get; set; }

        public bool ServiceTaskPictureChanged { get; set; }

        public bool HasDiscrepancies
        {
            get
            {
                // assume model maps the remotely added "No selection" discrepancy (with Id = 0) and always has it sorted first
                if (ServiceTaskDiscrepancyItems != null)
                    return ServiceTaskDiscrepancyItems.Any(model => model.Id != 0);
                return false;
            }
        }

        public byte[] ServiceTaskPicture
        {
            get
            {
                return _picture;
            }
            set
            {
                _picture = value;
                // Only the notification is raised; ServiceTaskHasPicture itself is not updated by
                // this setter.
                OnModelPropertyChanged("ServiceTaskHasPicture");
            }
        }

        public bool ServiceTaskHasPicture { get; set; }
        public string ServiceTaskPicturePath { get; set; }


        /// <summary>
        /// Numeric conversion of the State value, used for modelling different types of responses depending on value.
        /// </summary>
        private int StateNumeric
        {
            get
            {
                // Non-radio types always give 0, so their free-form State is never parsed as a
                // number.
                if (Type == ChecklistItemType.Group ||
                    Type == ChecklistItemType.TimeValue ||
                    Type == ChecklistItemType.ListSelection ||
                    Type == ChecklistItemType.NumericValue ||
                    Type == ChecklistItemType.Text)
                    return 0;
                if (State == "")
                    return 0;
                // Text that cannot be parsed as an integer counts as 0, the same as an empty
                // state.
                int? number = NumberHelper.GetInteger(State);
                return number ?? 0;
            }
        }

        /// <summary>
        /// Supports dependency on checklist level
        /// </summary>
        public bool IsSubitemEnabled =>
            Parent != null &&
                (Parent.ItemActivationState == (int)RelevanceStates.NotChecked ||
                 Parent.ItemActivationState == Parent.StateNumeric);

        /// <summary>
        /// Checks if an item is either done, or if it's parent item is hidden.
        /// This is used for ShowFinishedTask settings.
        /// </summary>
        /// <param name="allItems">List of all the items on the checklist</param>
        public bool ItemShowWhenFinishedTaskHidden(List<CommonItemContentItemModel> allItems)
        {
            // True if any direct child is unfilled, so a group stays visible while its subitems
            // still need answers.
            if (allItems.Count(item => item.Parent == this && !item.ItemIsFilled) > 0)
            {
                return true;
            }
            return !ItemIsFilled;
        }


        /// <summary>
        /// Indicates whether the item has gotten a response by the user (different than last response)
        /// </summary>
        public bool ItemIsFilled
        {
            get
            {
                if (IsRadiobuttonType(Type))
                {
                    // Radio items count as filled only for states from Checked through
                    // NotRelevant; 0, empty or unparsable states count as unfilled.
                    if (StateNumeric >= (int)RelevanceStates.Checked && StateNumeric <= (int)RelevanceStates.NotRelevant)
                    {
                        return true;
                    }
                }
                else
                {
                    return !string.IsNullOrEmpty(State);
                }
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the item is considered done, and a judgement for it's values do not need to be undergone, but returns true
        /// </summary>
        public bool IsDone =>
            Type == ChecklistItemType.Group ||
            (IsSubitem && !IsSubitemEnabled) ||

            //Radiobuttontype and not mandatory and user has showed interaction
            (IsRadiobuttonType(Type) && (StateNumeric >= (int)RelevanceStates.Checked && StateNumeric <= (int)RelevanceStates.NotRelevant)) ||

            //Non-radiobutton, not mandatory and updated
            ((Type == ChecklistItemType.Text ||
              Type == ChecklistItemType.ListSelection ||
              Type == ChecklistItemType.TimeValue ||
              Type == ChecklistItemType.NumericValue) &&
              (!string.IsNullOrEmpty(State) || !ItemValueRequired));

        /// <summary>
        /// Gets the description of the item selection
        /// </summary>
        public string StateText
        {
            get
            {
                return GetStateText(State, Type);
            }
        }

        /// <summary>
        /// Formats the state value to it's correct state text depending on checklist type.
        /// </summary>
        /// <param name="stateValue">Current value of the item</param>
        /// <param name="type">Type of checklist item</param>
        /// <returns></returns>
        public static string GetStateText(string stateValue, ChecklistItemType type)
        {
            if (!string.IsNullOrEmpty(stateValue))
            {
                // Parse failure leaves res at 0, which falls through to the switch default or the
                // NotChecked case.
                int.TryParse(stateValue, out int res);

                switch (type)
                {
                    case ChecklistItemType.Group:
                        return "";
                    case ChecklistItemType.SingleSelection:
                        switch (res)
                        {
                            case (int)RelevanceStates.NotChecked:
                                return SharedStrings.ChecklistItemDetails_NotCarriedOut;
                            // SingleSelection uses 2 for carried out, unlike the three- and
                            // four-choice types, which use Checked for their positive answer.
                            case 2:
                                return SharedStrings.ChecklistItemDetails_CarriedOut;
                            case (int)RelevanceStates.NotRelevant:
                                return SharedStrings.ChecklistItemDetails_NotRelevant;
                            default:
                                return SharedStrings.ChecklistItemDetails_NotCarriedOut;
                        }
                    case ChecklistItemType.MultiSelection3:
                        switch (res)
                        {
                            case (int)RelevanceStates.NotChecked:
                                return SharedStrings.ChecklistItemDetails_NotCarriedOut;
                            case (int)RelevanceStates.Checked:
                                return SharedStrings.Yes;
                            case (int)RelevanceStates.Rejected:
                                return SharedStrings.No;
                            case (int)RelevanceStates.NotRelevant:
                                return SharedStrings.ChecklistItemDetails_NotRelevant;
                            default:
                                return SharedStrings.ChecklistItemDetails_NotCarriedOut;
                        }
                    case ChecklistItemType.MultiSelection4:
                        switch (res)
                        {
                            case (int)RelevanceStates.NotChecked:
                                return SharedStrings.ChecklistItemDetails_NotCarriedOut;
                            case (int)RelevanceStates.Checked:
                                return SharedStrings.Common_OK;
                            case (int)RelevanceStates.Rejected:
                                return SharedStrings.ChecklistItemDetails_Discrepancy;
                            case (int)RelevanceStates.NotRelevant:
                                return SharedStrings.ChecklistItemDetails_NotRelevant;
                            default:
                                return SharedStrings.ChecklistItemDetails_NotCarriedOut;
                        }
                    case ChecklistItemType.Text:
                    case ChecklistItemType.ListSelection:
                    case ChecklistItemType.NumericValue:
                    case ChecklistItemType.TimeValue:
                        return stateValue;
                }
            }

            // Reached for an empty state, and also for a non-empty state on an undefined type,
            // which then ends at the empty return below.
            switch (type)
            {
                case ChecklistItemType.Group:
                    return string.Empty;
                case ChecklistItemType.SingleSelection:
                case ChecklistItemType.MultiSelection3:
                case ChecklistItemType.MultiSelection4:
                    return SharedStrings.ChecklistItemDetails_NotCarriedOut;
                case ChecklistItemType.Text:
                case ChecklistItemType.ListSelection:
                case ChecklistItemType.NumericValue:
                case ChecklistItemType.TimeValue:
                    return SharedStrings.Common_OptionNone;
            }

            // Item type not defined
            return string.Empty;
        }



        /// <summary>
        /// Gets a description of the value for the Client data.
        /// Description is the current value, formatted to it's "visual" counterpart
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
            private set
            {
                if (_description != value)
                {
                    _description = value;
                    OnModelPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Method used to reload the description without changing it's raw-state value
        /// </summary>
        public void ReloadDescription()
        {
            // If not relevant, don't care about the actual state, and set it accordingly.
            if (IsSubitem && !IsSubitemEnabled)
            {
                Description = SharedStrings.ChecklistItemDetails_NotRelevant;
                return;
            }

            switch (Type)
            {
                case ChecklistItemType.Text:
                case ChecklistItemType.ListSelection:
                    Description = State;
                    break;
                case ChecklistItemType.NumericValue:
                    // A state that cannot be read as a number is formatted from whatever GetDouble
                    // returns for it.
                    Description = NumberHelper.Format(NumberHelper.GetDouble(State));
                    break;
                case ChecklistItemType.TimeValue:
                    DateTime answerDateTime = ChecklistSpecial.StateStringToDateTime(State);
                    // A state that cannot be parsed comes back as default(DateTime) and is shown
                    // as empty rather than as a minimum date.
                    if (answerDateTime != default(DateTime))
                    {
                        // "d" and "g" follow the current culture's short date and short
                        // date-plus-time patterns.
                        Description = OnlyDate ? answerDateTime.ToString(OnlyDateFormat) : answerDateTime.ToString(DateWithTimeFormat);
                    }
                    else
                    {
                        Description = string.Empty;
                    }
                    break;
                default:
                    Description = GetStateText(State, Type);
                    break;
            }
        }

        /// <summary>
        /// Used to trigger change of value within the model.
        /// This is not used internally, but rather for other clients.
        /// </summary>
        public event PropertyChangedEventHandler ModelPropertyChanged;

        /// <summary>
        /// Triggers a property change event with existing state value
        /// </summary>
        public void ReloadState()
        {
            OnModelPropertyChanged("State");
        }

        private void OnModelPropertyChanged([CallerMemberName] string propertyName = null)
        {
            ModelPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
