/*
 * Routes typed messages through MessagingCenter, using the message type's full name as the key and
 * object as the sender type. As a result, every subscriber to a message type receives it whatever
 * the sender.
 */
using System;
using Xamarin.Forms;

namespace NorbeVio.Core.Messaging
{
	/// <summary>
	/// Implements IMessenger based on the builtin Xamarin.Forms.MessageCenter
	/// </summary>
	public class Messenger : IMessenger
	{
		private static object _lock = new object();

		public void Send<TMessage>(TMessage message, object sender = null)
			where TMessage : IMessage
		{
			// A sender is always passed to MessagingCenter; a new object is used when none is
			// given.
			if (sender == null)
			{
				sender = new object();
			}

			lock (_lock)
			{
				MessagingCenter.Send<object, TMessage>(sender, typeof(TMessage).FullName, message);
			}
		}


		public void Subscribe<TMessage>(object subscriber, Action<object, TMessage> callback)
			where TMessage : IMessage
		{
			lock (_lock)
			{
				MessagingCenter.Subscribe<object, TMessage>(subscriber, typeof(TMessage).FullName, callback);
			}
		}


		public void Unsubscribe<TMessage>(object subscriber)
			where TMessage : IMessage
		{
			lock (_lock)
			{
				MessagingCenter.Unsubscribe<object, TMessage>(subscriber, typeof(TMessage).FullName);
			}
		}
	}
}
