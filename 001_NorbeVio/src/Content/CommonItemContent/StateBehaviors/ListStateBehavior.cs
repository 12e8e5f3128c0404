/*
 * Handles list items, whose value is picked in a popup. A tap never changes State; it only asks
 * the callback to open the editor popup. The checkbox still shows Checked once State is non-empty.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Models;

namespace NorbeVio.Content.CommonItemContent.StateBehaviors
{
    public class ListStateBehavior : BaseContentStateBehavior
    {
        public ListStateBehavior(CommonItemContentItemModel model, Func<CommonItemUpdateResponseModel, CommonItemContentItemModel, Task<bool>> callback) 
            : base(model, callback)
        {
        }

        public override async Task ChangeState()
        {
            var updateResponse = new CommonItemUpdateResponseModel();
            updateResponse.AddResponseStatus(ChecklistUpdateResponse.OpenEditorPopup);
            await Callback(updateResponse, Model);
        }
    }
}
