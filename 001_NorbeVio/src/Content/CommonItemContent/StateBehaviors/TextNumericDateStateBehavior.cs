/*
 * Handles text, numeric and date items, whose values are typed in rather than toggled. A tap never
 * sets State; it sends one status to the callback: OpenEdit when a required measuring value or
 * required additional info is missing, OpenEditorPopup otherwise. The checkbox shows Checked once
 * State is non-empty.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Models;

namespace NorbeVio.Content.CommonItemContent.StateBehaviors
{
    public class TextNumericDateStateBehavior : BaseContentStateBehavior
    {
        public TextNumericDateStateBehavior(CommonItemContentItemModel model, Func<CommonItemUpdateResponseModel, CommonItemContentItemModel, Task<bool>> callback) 
            : base(model, callback)
        {
        }

        public override async Task ChangeState()
        {
            var updateResponse = new CommonItemUpdateResponseModel();

            var requiredAdditionalDataIsMissing = Model.AdditionalInfoRequired && String.IsNullOrEmpty(Model.AdditionalInfo);
            if (Model.MeasuringValueRequired && !Model.MeasuringValue.HasValue || requiredAdditionalDataIsMissing)
            {
                updateResponse.AddResponseStatus(ChecklistUpdateResponse.OpenEdit);
            }
            else
            {
                updateResponse.AddResponseStatus(ChecklistUpdateResponse.OpenEditorPopup);
            }

            await Callback(updateResponse, Model);
        }
    }
}
