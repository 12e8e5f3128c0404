/*
 * Shows a checkbox as Checked when the model's State string is non-empty and None otherwise, and
 * does nothing when tapped; subclasses replace the tap handling but keep this display rule.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Models;
using NorbeVio.Shared;

namespace NorbeVio.Content.CommonItemContent.StateBehaviors
{
    public class BaseContentStateBehavior : BaseItemStateBehavior
    {
        public BaseContentStateBehavior(CommonItemContentItemModel model, Func<CommonItemUpdateResponseModel, CommonItemContentItemModel, Task<bool>> callback) 
            : base(model, callback)
        {
        }

        public override CheckboxState GetCurrentCheckboxState()
        {
            return !String.IsNullOrEmpty(Model.State)
                ? CheckboxState.Checked
                : CheckboxState.None;
        }

        public override Task ChangeState()
        {
            // Completes at once, without touching the model or calling the callback.
            return Task.FromResult(false);
        }
    }
}
