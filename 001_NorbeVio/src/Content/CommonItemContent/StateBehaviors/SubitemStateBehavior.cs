/*
 * Wraps another behavior for subitems. A disabled subitem always shows NotDone whatever its State
 * holds. Taps are passed straight to the wrapped behavior whether or not the subitem is enabled,
 * so only the display depends on enablement.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Models;
using NorbeVio.Shared;

namespace NorbeVio.Content.CommonItemContent.StateBehaviors
{
    public class SubitemStateBehavior : BaseItemStateBehavior
    {
        private readonly BaseItemStateBehavior _baseStateBehavior;

        public SubitemStateBehavior(CommonItemContentItemModel model, BaseItemStateBehavior baseStateBehavior, 
                Func<CommonItemUpdateResponseModel, CommonItemContentItemModel, Task<bool>> callback) 
            : base(model, callback)
        {
            _baseStateBehavior = baseStateBehavior;
        }

        public override CheckboxState GetCurrentCheckboxState()
        {
            return Model.IsSubitemEnabled ? _baseStateBehavior.GetCurrentCheckboxState() : CheckboxState.NotDone;
        }

        public override async Task ChangeState()
        {
            await _baseStateBehavior.ChangeState();
        }
    }
}
