using NorbeVio.Content.TimeInputNotification.Base;

namespace NorbeVio.Content.TimeInputNotification.Weekly
{
  /// <summary>
  /// Weekly reminder view. All of its layout comes from the base view.
  /// </summary>
  public class WeeklyTimeInputNotificationView : TimeInputNotificationView
  {
    public WeeklyTimeInputNotificationView()
    {
    }
  }
}
