/*
 * Notification states 0 to 4. NotDisplayed aliases Waiting, and both Displayed and Processing
 * alias Displaying.
 */
namespace NorbeVio.Dal.Enums
{
    public enum NotificationState
    {
        Waiting = 0,
        Displaying = 1,
        Postponed = 2,
        Dismissed = 3,
        WaitingNotDisplayable = 4,
        NotDisplayed = Waiting,
        Displayed = Displaying,
        Processing = Displaying
    }
}
