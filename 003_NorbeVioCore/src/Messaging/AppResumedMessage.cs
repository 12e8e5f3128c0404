/*
 * Empty IMessage; its type alone identifies the notification to subscribers.
 */
namespace NorbeVio.Core.Messaging
{
	public class AppResumedMessage : IMessage
	{
	}
}
