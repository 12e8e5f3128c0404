/*
 * Builds the behavior for one item from its type by stacking decorators. Selection and list types
 * are wrapped in RequiredValueStateBehavior, so missing measuring or additional data sends the
 * user to the editor before the inner behavior runs. Any subitem is then wrapped once more,
 * outermost, in SubitemStateBehavior. The same callback is handed to every layer, so all layers
 * report to one handler.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Content.CommonItemContent.StateBehaviors
{
    public class CheckboxStateBehaviorResolver
    {
        public BaseItemStateBehavior GetStateBehavior(CommonItemContentItemModel model, Func<CommonItemUpdateResponseModel, CommonItemContentItemModel, Task<bool>> action)
        {
            BaseItemStateBehavior baseBehavior;
            switch (model.Type)
            {
                case ChecklistItemType.SingleSelection:
                    var radioGroup3Behavior = new ThreeStateRadioGroupBehavior(model, action);
                    baseBehavior = new RequiredValueStateBehavior(model, radioGroup3Behavior, action);
                    break;
                case ChecklistItemType.MultiSelection4:
                // MultiSelection3 shares the four-state behavior, but only MultiSelection4 takes
                // the discrepancy branches inside it.
                case ChecklistItemType.MultiSelection3:
                    var radioGroup4Behavior = new FourStateRadioGroupBehavior(model, action);
                    baseBehavior = new RequiredValueStateBehavior(model, radioGroup4Behavior, action);
                    break;
                case ChecklistItemType.List:
                    var radioListBehavior = new ListStateBehavior(model, action);
                    baseBehavior = new RequiredValueStateBehavior(model, radioListBehavior, action);
                    break;
                case ChecklistItemType.Date:
                case ChecklistItemType.Text:
                case ChecklistItemType.Numeric:
                    baseBehavior = new TextNumericDateStateBehavior(model, action);
                    break;
                // Any type not listed above, such as Header, gets the behavior whose tap does
                // nothing.
                default:
                    baseBehavior = new BaseContentStateBehavior(model, action);
                    break;
            }

            if (model.IsSubitem)
            {
                baseBehavior = new SubitemStateBehavior(model, baseBehavior, action);
            }

            return baseBehavior;
        }
    }
}
