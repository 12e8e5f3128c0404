/*
 * Payload-free message whose type alone signals an app lock state change.
 */
using NorbeVio.Core.Messaging;

namespace NorbeVio.Bll.Messages
{
    public class AppLockStateChangedMessage : IMessage
    {
    }
}
