/*
 * Decides whether a radio-group item may move to its done state and returns the answer as
 * statuses. A missing required description, or any material or hours entry with zero quantity,
 * stops at the first problem found. Missing hours and missing material are both collected, so the
 * result can hold two confirmation statuses. Ok is added only when no problem is found.
 */
using NorbeVio.Bll.Models;

namespace NorbeVio.Content.CommonItemContent.StateBehaviors
{
    public class RadioGroupResponceUpdateProvider
    {
        public CommonItemUpdateResponseModel GetUpdateResponseModel(CommonItemContentItemModel model)
        {
            var updateResponse = new CommonItemUpdateResponseModel();
            var materialAndHoursInfo = model.MaterialAndHoursInfo;
            // The description check takes precedence over all material-and-hours checks.
            if (model.IsDescriptionRequired && materialAndHoursInfo.DescriptionCount == 0)
            {
                updateResponse.AddResponseStatus(ChecklistUpdateResponse.NoDescription);
                return updateResponse;
            }

            if (model.IsMaterialAndHourApproveNeeded)
            {
                if (materialAndHoursInfo.MaterialZeroCount > 0)
                {
                    updateResponse.AddResponseStatus(ChecklistUpdateResponse.MaterialQuantityRequired);
                    return updateResponse;
                }

                if (materialAndHoursInfo.HoursZeroCount > 0)
                {
                    updateResponse.AddResponseStatus(ChecklistUpdateResponse.TimeQuantityRequired);
                    return updateResponse;
                }

                // These two checks do not return early: with no hours and no material, both
                // statuses are added, hours first.
                if (materialAndHoursInfo.HoursCount == 0)
                {
                    updateResponse.AddResponseStatus(ChecklistUpdateResponse.NeedConfirmationTime);
                }

                if (materialAndHoursInfo.MaterialCount == 0)
                {
                    updateResponse.AddResponseStatus(ChecklistUpdateResponse.NeedConfirmationMaterial);
                }

                if (updateResponse.HasResponses)
                {
                    return updateResponse;
                }
            }
            
            updateResponse.AddResponseStatus(ChecklistUpdateResponse.Ok);
            return updateResponse;
        }
    }
}
