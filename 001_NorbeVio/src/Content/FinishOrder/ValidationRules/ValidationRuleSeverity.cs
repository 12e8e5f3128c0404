/*
 * Two severity levels for finish-order validation rules: Low is 0 and High is 1.
 */
namespace NorbeVio.Content.FinishOrder.ValidationRules
{
    public enum ValidationRuleSeverity
    {
        Low = 0,
        High = 1
    }
}
