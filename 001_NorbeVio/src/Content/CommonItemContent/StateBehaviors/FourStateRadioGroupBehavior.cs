/*
 * Cycles a four-state selection item through None, Checked, No and NotDone, and back to None. It
 * writes the enum number into the model's State string and then reports Ok through the callback.
 * Moving from None first runs the description and material-and-hours checks and lets the callback
 * veto the change. Checked and No take extra steps for MultiSelection4 items that have
 * discrepancies.
 */
using NorbeVio.Dal.Enums;
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Models;
using NorbeVio.Shared;

namespace NorbeVio.Content.CommonItemContent.StateBehaviors
{
    public class FourStateRadioGroupBehavior : BaseItemStateBehavior
    {
        private readonly RadioGroupResponceUpdateProvider _responseUpdateProvider;

        public FourStateRadioGroupBehavior(CommonItemContentItemModel model, Func<CommonItemUpdateResponseModel, CommonItemContentItemModel, Task<bool>> callback) 
            : base(model, callback)
        {
            _responseUpdateProvider = new RadioGroupResponceUpdateProvider();
        }

        public override CheckboxState GetCurrentCheckboxState()
        {
            // Empty or unparsable text, State0, and any unmatched number all show as None.
            if (int.TryParse(Model.State, out var state))
            {
                switch ((ChecklistItemState)state)
                {
                    case ChecklistItemState.State1:
                        return CheckboxState.Checked;
                    case ChecklistItemState.State2:
                        return CheckboxState.No;
                    case ChecklistItemState.State3:
                        return CheckboxState.NotDone;
                }
            }
            return CheckboxState.None;
        }

        public override async Task ChangeState()
        {
            // Left at State0 for NotDone, which matches no case, so a tap on a NotDone item clears
            // it back to None.
            var newState = ChecklistItemState.State0;
            switch (GetCurrentCheckboxState())
            {
                case CheckboxState.None:
                {
                    newState = ChecklistItemState.State1;
                    var updateResponse = _responseUpdateProvider.GetUpdateResponseModel(Model);
                    // Only when a check fails does the callback see the failure statuses with the
                    // pending state. False aborts and leaves State as it was; true goes on to set
                    // State1.
                    if (!updateResponse.HasOkResponseStatus)
                    {
                        updateResponse.NewChecklistItemState = (int)newState;
                        if (!await Callback(updateResponse, Model))
                        {
                            return;
                        }
                    }
                }
                    break;
                case CheckboxState.Checked:
                    // A MultiSelection4 item with discrepancies is not moved to No. The callback
                    // is asked to open the editor instead, and State stays Checked.
                    if (Model.Type == ChecklistItemType.MultiSelection4 && Model.HasDiscrepancies)
                    {
                        var updateResponse = new CommonItemUpdateResponseModel();
                        updateResponse.AddResponseStatus(ChecklistUpdateResponse.OpenEdit);
                        await Callback(updateResponse, Model);
                        
                        return;
                    }

                    newState = ChecklistItemState.State2;
                    break;
                case CheckboxState.No:
                    if (Model.HasDiscrepancies && Model.Type == ChecklistItemType.MultiSelection4)
                    {
                        // The discrepancy link is reset to zero before the item leaves No.
                        Model.ServiceTaskDiscrepancyId = 0;
                    }

                    // Items that require a value skip NotDone and go straight back to None.
                    if (!Model.ItemValueRequired) 
                    {
                        newState = ChecklistItemState.State3;
                    }
                    else
                    {
                        newState = ChecklistItemState.State0;
                    }
                    break;
            }

            // State0 is stored as an empty string, which the getter reads back as None; every
            // other state is stored as its enum number.
            Model.State = (int)newState == 0 ? "" : ((int)newState).ToString();
            // If a failed check was approved by the callback, this Ok report is a second callback
            // call within the same tap.
            await Callback(CommonItemUpdateResponseModel.GetOkStatusModel(), Model);
        }
    }
}
