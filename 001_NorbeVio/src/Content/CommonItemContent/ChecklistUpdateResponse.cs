/*
 * Outcomes of a checklist item update: success, no change, an editor to open, or a quantity,
 * confirmation or description still needed.
 */
namespace NorbeVio.Content.CommonItemContent
{
    public enum ChecklistUpdateResponse
    {
        Ok,
        OpenEdit,
        NoChange,
        MaterialQuantityRequired,
        TimeQuantityRequired,
        NeedConfirmationMaterial,
        NeedConfirmationTime,
        NoDescription,
        OpenEditorPopup
    }
}
