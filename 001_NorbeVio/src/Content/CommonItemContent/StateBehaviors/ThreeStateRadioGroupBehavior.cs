/*
 * Toggles a single-selection item between None, Checked and NotDone by storing the enum number in
 * the model's State string and then reporting Ok through the callback. Moving from None to Checked
 * first runs the description and material-and-hours checks, and the callback can approve or abort
 * the change.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Models;
using NorbeVio.Shared;

namespace NorbeVio.Content.CommonItemContent.StateBehaviors
{
    public class ThreeStateRadioGroupBehavior : BaseItemStateBehavior
    {
        private readonly RadioGroupResponceUpdateProvider _responceUpdateProvider;

        public ThreeStateRadioGroupBehavior(CommonItemContentItemModel model, Func<CommonItemUpdateResponseModel, CommonItemContentItemModel, Task<bool>> callback) 
            : base(model, callback)
        {
            _responceUpdateProvider = new RadioGroupResponceUpdateProvider();
        }

        public override CheckboxState GetCurrentCheckboxState()
        {
            // Only State2 and State3 are recognised; State1, empty text, unparsable text and any
            // other number all show as None.
            if (int.TryParse(Model.State, out var state))
            {
                switch ((ChecklistItemState)state)
                {
                    case ChecklistItemState.State2:
                        return CheckboxState.Checked;
                    case ChecklistItemState.State3:
                        return CheckboxState.NotDone;
                }
            }
            return CheckboxState.None;
        }

        public override async Task ChangeState()
        {
            var newState = ChecklistItemState.State0;
            // None moves to State2. Checked moves to State3, or back to None when a value is
            // required. NotDone matches no case and resets to State0.
            switch (GetCurrentCheckboxState())
            {
                case CheckboxState.None:
                    {
                        newState = ChecklistItemState.State2;
                        var updateResponse = _responceUpdateProvider.GetUpdateResponseModel(Model);
                        if (!updateResponse.HasOkResponseStatus)
                        {
                            updateResponse.NewChecklistItemState = (int)newState;
                            // False leaves State untouched and skips the Ok report below.
                            if (!await Callback(updateResponse, Model))
                            {
                                return;
                            }
                        }
                    }
                    break;
                case CheckboxState.Checked:
                    if (!Model.ItemValueRequired)
                    {
                        newState = ChecklistItemState.State3;
                    }
                    break;
            }

            // State0 is stored as an empty string, which the getter reads back as None.
            Model.State = (int)newState == 0 ? "" : ((int)newState).ToString();
            await Callback(CommonItemUpdateResponseModel.GetOkStatusModel(), Model);
        }
    }
}
