/*
 * Event, EventNotification and Information all equal 0, and Unknown is -1.
 */
namespace NorbeVio.Core.Services.Notification
{
	public enum NotificationType
	{
		Unknown = -1,
		Event = 0,
		TimeInputReminder = 1,
		EventNotification = Event,
		Information = Event
	}
}
