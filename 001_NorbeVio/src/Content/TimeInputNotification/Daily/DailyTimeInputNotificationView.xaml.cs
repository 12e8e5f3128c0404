/*
 * Code-behind for the daily time-input reminder view; it only loads its compiled XAML layout.
 */
using NorbeVio.Content.TimeInputNotification.Base;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.TimeInputNotification.Daily
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class DailyTimeInputNotificationView : TimeInputNotificationView
  {
    public DailyTimeInputNotificationView()
    {
      InitializeComponent();
    }
  }
}
