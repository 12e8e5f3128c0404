/*
 * Layout choices 0–2; AutoDetect, TabletMode and AndroidMode alias Default, Tablet and Phone.
 */
namespace NorbeVio.Bll.Enums
{
    public enum LayoutMode
    {
        Default,
        Phone,
        Tablet,
        AutoDetect = Default,
        TabletMode = Tablet,
        AndroidMode = Phone
    }
}
