using NorbeVio.Content.TimeInputNotification.Base;

namespace NorbeVio.Content.TimeInputNotification.Daily
{
  /// <summary>
  /// Daily reminder view. All of its layout comes from the base view.
  /// </summary>
  public class DailyTimeInputNotificationView : TimeInputNotificationView
  {
    public DailyTimeInputNotificationView()
    {
    }
  }
}
