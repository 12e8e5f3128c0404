/*
 * Checks that Messenger delivers by message type. A subscriber gets messages of the type it
 * subscribed to until it unsubscribes, and never gets messages of other types. The subscriber is a
 * plain object that serves only as the key for Unsubscribe.
 */
using System.Collections.Generic;
using NorbeVio.Core.Messaging;
using Xunit;

namespace NorbeVio.Tests.Core
{
    public class MessengerTests
    {
        [Fact]
        public void SubscriberReceivesSentMessageUntilItUnsubscribes()
        {
            var messenger = new Messenger();
            var subscriber = new object();
            var received = new List<SyncFinishedMessage>();
            messenger.Subscribe<SyncFinishedMessage>(subscriber, (sender, message) => received.Add(message));

            var first = new SyncFinishedMessage();
            messenger.Send(first);
            messenger.Unsubscribe<SyncFinishedMessage>(subscriber);
            // This message is sent after Unsubscribe, so it must not reach the handler.
            messenger.Send(new SyncFinishedMessage());

            // Only the message sent before unsubscribing is in the list.
            Assert.Equal(new[] { first }, received);
        }

        [Fact]
        public void SubscriberOfOneMessageTypeDoesNotReceiveAnother()
        {
            var messenger = new Messenger();
            var subscriber = new object();
            var received = 0;
            messenger.Subscribe<LanguageChangedMessage>(subscriber, (sender, message) => received++);

            // A different message type, which must not reach the LanguageChangedMessage handler.
            messenger.Send(new AppResumedMessage());
            messenger.Send(new LanguageChangedMessage());
            messenger.Unsubscribe<LanguageChangedMessage>(subscriber);

            // Only the LanguageChangedMessage was counted.
            Assert.Equal(1, received);
        }
    }
}
