/*
 * How a picker is shown: chosen automatically, as a popup, or full screen.
 */
namespace NorbeVio.Controls.Form
{
    public enum PickerBehaviorMode
    {
        Auto,
        Popup,
        FullScreen
    }
}
