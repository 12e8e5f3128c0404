/*
 * Carries the outcome of an attempted state change to a behavior callback: an ordered list of
 * statuses, the state the item would move to, and a flag. Ok anywhere in the list counts as
 * success.
 */
using System.Collections.Generic;
using System.Linq;

namespace NorbeVio.Content.CommonItemContent.StateBehaviors
{
    public class CommonItemUpdateResponseModel
    {
        public LinkedList<ChecklistUpdateResponse> Responses { get; } = new LinkedList<ChecklistUpdateResponse>();
        /// <summary>
        /// Set by the radio-group behaviors to the pending target state when a check fails, so the
        /// callback knows where the item was headed.
        /// </summary>
        public int NewChecklistItemState { get; set; }

        public void AddResponseStatus(ChecklistUpdateResponse responseStatus)
        {
            Responses.AddLast(responseStatus);
        }

        public bool HasOkResponseStatus => Responses.Any(response => response == ChecklistUpdateResponse.Ok);
        public bool HasResponses => Responses.Any();

        public bool FromChecklistDetails { get; set; }

        public static CommonItemUpdateResponseModel GetOkStatusModel()
        {
            var updateResponseModel = new CommonItemUpdateResponseModel();
            updateResponseModel.AddResponseStatus(ChecklistUpdateResponse.Ok);
            return updateResponseModel;
        }
    }
}
