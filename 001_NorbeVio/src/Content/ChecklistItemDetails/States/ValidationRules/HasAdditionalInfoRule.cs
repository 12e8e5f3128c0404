/*
 * Passes a checklist item only when its additional info contains a non-whitespace character; null,
 * empty or blank text fails.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Core.Validation;

namespace NorbeVio.Content.ChecklistItemDetails.States.ValidationRules
{
    public class HasAdditionalInfoRule: IValidationRule<CommonItemContentItemModel>
    {
        public string ValidationMessage { get; set; }

        public bool Check(CommonItemContentItemModel value)
        {
            return !string.IsNullOrWhiteSpace(value.AdditionalInfo);
        }
    }
}
