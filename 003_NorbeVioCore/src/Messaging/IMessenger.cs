/*
 * A publish-subscribe messenger: callbacks registered for each subscriber and message type receive
 * the sender and each message sent.
 */
using System;

namespace NorbeVio.Core.Messaging
{
	public interface IMessage
	{
	}

	public interface IMessenger
	{
		void Send<TMessage>(TMessage message, object sender = null)
			where TMessage : IMessage;

		void Subscribe<TMessage>(object subscriber, Action<object, TMessage> callback)
			where TMessage : IMessage;

		void Unsubscribe<TMessage>(object subscriber)
			where TMessage : IMessage;
	}
}
