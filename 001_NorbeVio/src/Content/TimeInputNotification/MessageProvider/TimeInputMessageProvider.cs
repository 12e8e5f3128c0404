/*
 * Produces reminder text for one reminder type by resolving that type's view model from the
 * container and calling its GetMessage with the given hours and period.
 */
using NorbeVio.Content.TimeInputNotification.Base;
using NorbeVio.Content.TimeInputNotification.Daily;
using NorbeVio.Content.TimeInputNotification.Weekly;
using NorbeVio.Core.Composition;

namespace NorbeVio.Content.TimeInputNotification.MessageProvider
{
  public class TimeInputMessageProvider
  {
    private IContainer Container { get; }

    public TimeInputMessageProvider(IContainer container)
    {
      Container = container;
    }

    public string GetNotificationMessage<TNotificationViewModel>(double hours, string period)
      where TNotificationViewModel : TimeInputNotificationViewModel
    {
      TimeInputNotificationViewModel timeInputNotificationViewModel = Container.Resolve<TNotificationViewModel>();
      // If the container returns null, the caller gets an empty string instead of a null reference
      // failure.
      return timeInputNotificationViewModel == null ? string.Empty : timeInputNotificationViewModel.GetMessage(hours, period);
    }
  }
}
