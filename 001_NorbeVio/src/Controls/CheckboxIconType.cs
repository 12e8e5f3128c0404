using NorbeVio.Shared;

namespace NorbeVio.Controls
{
    /// <summary>
    /// Icon a Checkbox shows, by the CheckboxState its IconType is bound to.
    /// </summary>
    public enum CheckboxIconType
    {
        NoCheck = CheckboxState.No,
        NonMandatory = CheckboxState.None,
        NotDone = CheckboxState.NotDone,
        Checked = CheckboxState.Checked
    }
}
