/*
 * Declares local notifications, shown immediately or at a given DateTime, and cancelled by their
 * integer id.
 */
using System;

namespace NorbeVio.Core.Services.Notification
{
	public interface ILocalNotificationService
	{
		void Show(string title, string body, int id, NotificationType type);
		void Show(string title, string body, int id, DateTime notifyTime, NotificationType type);
		void Cancel(int id);
	}
}
