/*
 * Whether quote info is shown for viewing, editing or inside a wizard.
 */
namespace NorbeVio.Content.QuoteInfo
{
    public enum QuoteInfoMode
    {
        ViewMode,
        EditMode,
        WizardMode
    }
}
