/*
 * Guards a selection behavior. If a required measuring value or required additional info is
 * missing, a tap asks the callback to open the editor and changes nothing. Otherwise the wrapped
 * behavior handles the tap. The checkbox display always comes from the wrapped behavior.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Models;
using NorbeVio.Shared;

namespace NorbeVio.Content.CommonItemContent.StateBehaviors
{
    internal class RequiredValueStateBehavior : BaseItemStateBehavior
    {
        private readonly BaseItemStateBehavior _baseStateBehavior;

        public RequiredValueStateBehavior(CommonItemContentItemModel model, BaseItemStateBehavior baseStateBehavior, 
            Func<CommonItemUpdateResponseModel, CommonItemContentItemModel, Task<bool>> callback) : base(model, callback)
        {
            _baseStateBehavior = baseStateBehavior;
        }

        public override CheckboxState GetCurrentCheckboxState()
        {
            return _baseStateBehavior.GetCurrentCheckboxState();
        }

        public override async Task ChangeState()
        {
            var requiredAdditionalDataIsMissing = Model.AdditionalInfoRequired && String.IsNullOrEmpty(Model.AdditionalInfo);
            // && binds tighter than ||, so the test is (measuring value required and absent) or
            // (additional info required and empty).
            if (Model.MeasuringValueRequired && !Model.MeasuringValue.HasValue || requiredAdditionalDataIsMissing)
            {
                var response = new CommonItemUpdateResponseModel();
                response.AddResponseStatus(ChecklistUpdateResponse.OpenEdit);
                await Callback(response, Model);
                return;
            }

            await _baseStateBehavior.ChangeState();
        }
    }
}
