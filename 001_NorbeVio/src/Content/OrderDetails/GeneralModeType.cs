/*
 * Order or quote mode, each with a wizard variant, numbered 0 to 3.
 */
namespace NorbeVio.Content.OrderDetails
{
    public enum GeneralModeType
    {
        OrderMode = 0,
        OrderWizardMode = 1,
        QuoteMode = 2,
        QuoteWizardMode = 3
    }
}
