/*
 * Whether the categories control runs in order mode (0) or wizard mode (1).
 */
namespace NorbeVio.Content.OrderDetails.Categories
{
    public enum CategoryControlMode
    {
        OrderMode = 0,
        WizardMode = 1
    }
}
