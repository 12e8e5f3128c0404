/*
 * Passes a checklist item only when its nullable measuring value is set; any value, zero included,
 * passes.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Core.Validation;

namespace NorbeVio.Content.ChecklistItemDetails.States.ValidationRules
{
    public class HasMeasuringValueRule: IValidationRule<CommonItemContentItemModel>
    {
        public string ValidationMessage { get; set; }

        public bool Check(CommonItemContentItemModel value)
        {
            return value.MeasuringValue.HasValue;
        }
    }
}
