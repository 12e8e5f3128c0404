/*
 * Message type announcing a change of the given ModelChangeType to a material search item view
 * model; it adds nothing to its base.
 */
using NorbeVio.Content.MaterialSearch.Base;
using NorbeVio.Core.Messaging;

namespace NorbeVio.Messages
{
	public class MaterialSearchFavouriteChangedMessage : ModelChangedMessage<BaseMaterialSearchItemViewModel>
	{
		public MaterialSearchFavouriteChangedMessage(BaseMaterialSearchItemViewModel model, ModelChangeType change) : base(model, change)
		{
		}
	}
}
