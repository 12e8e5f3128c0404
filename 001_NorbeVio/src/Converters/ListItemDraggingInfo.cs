/*
 * Immutable pair of list positions that a dragged item moved from and to on drop.
 */
namespace NorbeVio.Converters
{
    class ListItemDraggingInfo
    {
        public int OldIndex { get; }

        public int NewIndex { get; }

        public ListItemDraggingInfo(int oldIndex, int newIndex)
        {
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }
    }
}
