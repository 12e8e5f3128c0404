/*
 * Code-behind for the weekly time-input reminder view; it only loads its compiled XAML layout.
 */
using NorbeVio.Content.TimeInputNotification.Base;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.TimeInputNotification.Weekly
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class WeeklyTimeInputNotificationView : TimeInputNotificationView
  {
    public WeeklyTimeInputNotificationView()
    {
      InitializeComponent();
    }
  }
}
