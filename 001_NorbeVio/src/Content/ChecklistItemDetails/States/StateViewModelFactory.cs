/*
 * Builds the state view model that matches a checklist item's type and initializes it with the
 * item. The three radio-button types draw their button lists from one dictionary created per
 * factory instance. As a result, every radio view model from the same factory receives the same
 * button model instances. Text, List, Numeric and Date each get their own view model, and any
 * other type yields null.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Models;
using NorbeVio.Content.CommonItemContent.StateBehaviors;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.ChecklistItemDetails.States
{
    public class StateViewModelFactory
    {
        /// <summary>
        /// Each list starts with state 0 and ends with state 3. CarriedoutNotrelevant has no state
        /// 1, so its second button, state 2, is the one the radio view model treats as OK. Order
        /// matters because RadioChecklistItemStateViewModel finds its OK, discrepancy and
        /// not-relevant buttons by position.
        /// </summary>
        private readonly Dictionary<ChecklistItemType, List<ChecklistRadioButtonModel>> _radioItemsLists =
            new Dictionary<ChecklistItemType, List<ChecklistRadioButtonModel>>
            {
                {
                    ChecklistItemType.CarriedoutNotrelevant,
                    new List<ChecklistRadioButtonModel>
                    {
                        new ChecklistRadioButtonModel(SharedStrings.ChecklistItemDetails_NotCarriedOut,
                            0),
                        new ChecklistRadioButtonModel(SharedStrings.ChecklistItemDetails_CarriedOut,
                            2),
                        new ChecklistRadioButtonModel(SharedStrings.ChecklistItemDetails_NotRelevant,
                            3)
                    }
                },

                {
                    ChecklistItemType.YesNoNotrelevant,
                    new List<ChecklistRadioButtonModel>
                    {
                        new ChecklistRadioButtonModel(SharedStrings.ChecklistItemDetails_NotCarriedOut,
                            0),
                        new ChecklistRadioButtonModel(SharedStrings.Yes,
                            1),
                        new ChecklistRadioButtonModel(SharedStrings.No,
                            2),
                        new ChecklistRadioButtonModel(SharedStrings.ChecklistItemDetails_NotRelevant,
                            3)
                    }
                },

                {
                    ChecklistItemType.OkDiscrepancy,
                    new List<ChecklistRadioButtonModel>
                    {
                        new ChecklistRadioButtonModel(SharedStrings.ChecklistItemDetails_NotCarriedOut,
                            0),
                        new ChecklistRadioButtonModel(SharedStrings.Common_OK,
                            1),
                        new ChecklistRadioButtonModel(SharedStrings.ChecklistItemDetails_Discrepancy,
                            2),
                        new ChecklistRadioButtonModel(SharedStrings.ChecklistItemDetails_NotRelevant,
                            3)
                    }
                }
            };

        /// <summary>
        /// Every branch passes !isReadOnlyMode as the view model's enabled flag; Text also receives
        /// parent, whose Navigation backs its dictionary support.
        /// </summary>
        internal BaseChecklistItemStateViewModel GetStateViewModel(CommonItemContentItemModel checklistItem,
            bool isReadOnlyMode,
            Func<CommonItemUpdateResponseModel, CommonItemContentItemModel, System.Threading.Tasks.Task<bool>>
                handleModelStateChange,
            CommonItemDetailsViewModel parent)
        {
            var checklistItemType = checklistItem.Type;

            BaseChecklistItemStateViewModel viewModel = null;

            switch (checklistItemType)
            {
                case ChecklistItemType.CarriedoutNotrelevant:
                case ChecklistItemType.YesNoNotrelevant:
                case ChecklistItemType.OkDiscrepancy:

                    if (_radioItemsLists.TryGetValue(checklistItemType, out var models))
                    {
                        viewModel = new RadioChecklistItemStateViewModel(!isReadOnlyMode, models,
                            handleModelStateChange, checklistItemType);
                    }
                    else
                    {
                        // Raised when the dictionary holds no list for one of the three radio
                        // types.
                        throw new Exception("No radio buttons list registered for types");
                    }

                    break;

                case ChecklistItemType.Text:
                    // The constructor parameter named isReadOnly receives the enabled flag here.
                    // It forwards that flag to the same base parameter the radio view model calls
                    // isEnabled.
                    viewModel = new TextChecklistItemStateViewModel(!isReadOnlyMode, handleModelStateChange, parent);
                    break;

                case ChecklistItemType.List:
                    viewModel = new PickerChecklistItemStateViewModel(!isReadOnlyMode, handleModelStateChange);
                    break;

                case ChecklistItemType.Numeric:
                    viewModel = new NumericChecklistItemStateViewModel(!isReadOnlyMode, handleModelStateChange);
                    break;

                case ChecklistItemType.Date:
                    viewModel = new DateChecklistItemStateViewModel(!isReadOnlyMode, handleModelStateChange);
                    break;
            }

            // Init runs only after construction and is skipped for unhandled types, so callers
            // receive null for them.
            viewModel?.Init(checklistItem);

            return viewModel;
        }
    }
}
