/*
 * Exposes an integer key identifying a list item.
 */
namespace NorbeVio.Content.Shared
{
	public interface IListItemWithKey
	{
		int Key { get; }
	}
}
