/*
 * Four checklist item states, State0 to State3, with default values 0 to 3.
 */
namespace NorbeVio.Content.CommonItemContent.StateBehaviors
{
    public enum ChecklistItemState
    {
        State0,
        State1,
        State2,
        State3
    }
}
