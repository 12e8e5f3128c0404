/*
 * Message carrying an OwnStoreItem and its ModelChangeType; the constructor only forwards both to
 * the base.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Core.Messaging;

namespace NorbeVio.Messages
{
	public class OwnStoreItemChangedMessage : ModelChangedMessage<OwnStoreItem>
	{
		public OwnStoreItemChangedMessage(OwnStoreItem model, ModelChangeType change) : base(model, change)
		{
		}
	}
}
