using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Content.CommonItemContent
{
    /// <summary>
    /// Represents controller that provides methods to navigate through the items considering read-only mode.
    /// </summary>
    public class CommonItemNavigationController
    {
        #region Events

        public event AsyncEventHandler PositionChanged;

        public event AsyncEventHandler ListFinished;

        public event AsyncEventHandler ListUnfinished;

        public event AsyncEventHandler NoItemsFound;

        #endregion

        #region Properties

        /// <summary>
        /// One-based for display; 0 when there is no current item, and also 0 if the current item
        /// is not in the list, because IndexOf then returns -1.
        /// </summary>
        public int ItemPosition => CurrentItem == null ? 0 : GetItemIndex(CurrentItem) + 1;

        public int ItemsTotal { get; }

        public CommmonItemContentItemViewModel CurrentItem { get; private set; }

        #endregion

        #region Fields

        private readonly bool _isReadOnly;

        private readonly IList<CommmonItemContentItemViewModel> _items;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonItemNavigationController"/> class.
        /// </summary>
        /// <param name="items">The collection of the items in the list.</param>
        /// <param name="isReadOnly">Is the current list in read-only mode.</param>
        /// <param name="startItem">Item to start navigation. If <c>null</c> then next item with correct state will be used as start item.</param>
        public CommonItemNavigationController(IEnumerable<CommmonItemContentItemViewModel> items, bool isReadOnly, CommmonItemContentItemViewModel startItem = null)
        {
            _isReadOnly = isReadOnly;
            // Copied once, so later changes to the source sequence do not affect navigation or
            // ItemsTotal.
            _items = items.ToList();
            ItemsTotal = _items.Count;
            CurrentItem = startItem;
        }

        #endregion

        /// <summary>
        /// Moves to the current page to the specified item.
        /// </summary>
        /// <param name="item">The item to move to.</param>
        public async Task GoToItem(CommmonItemContentItemViewModel item)
        {
            // Reference comparison; re-selecting the current item raises no PositionChanged.
            if (CurrentItem == item)
            {
                return;
            }

            CurrentItem = item;

            await OnPositionChanged();
        }

        public int GetItemIndex(CommmonItemContentItemViewModel item)
        {
            // A null item maps to -1, so navigation from no current item starts at index 0 going
            // forward.
            return item != null ? _items.IndexOf(item) : -1;
        }

        /// <summary>
        /// Goes from <see cref="CurrentItem"/> forward.
        /// </summary>
        public Task<bool> GoNext()
        {
            return GoNextPrevInternal(true);
        }

        /// <summary>
        /// Goes from <see cref="CurrentItem"/> backward.
        /// </summary>
        public Task<bool> GoPrev()
        {
            return GoNextPrevInternal(false);
        }

        /// <summary>
        /// Handles OnPositionChanged event raised when current item is changed.
        /// </summary>
        protected virtual async Task OnPositionChanged()
        {
            if (PositionChanged != null)
            {
                await PositionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handles ListFinished event raised when the list is finised.
        /// </summary>
        protected async Task OnListFinished()
        {
            if (ListFinished != null)
            {
                await ListFinished(this, EventArgs.Empty);
            }
        }

        private async Task<bool> GoNextPrevInternal(bool forward)
        {
            // Returns -1 when no suitable item exists in that direction.
            var itemIndex = GetNextPrevInternal(GetItemIndex(CurrentItem), forward);

            bool itemFound = itemIndex != -1;

            // In edit mode a failed search returns quietly; only read-only mode raises
            // NoItemsFound below.
            if (!_isReadOnly && !itemFound)
            {
                return false;
            }

            // Landing back on the current index counts as nothing found, so NoItemsFound fires
            // rather than PositionChanged.
            if (itemFound && itemIndex != GetItemIndex(CurrentItem))
            {
                CurrentItem = _items[itemIndex];
                await OnPositionChanged();
            }
            else
            {
                await OnNoItemsFound();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Forward wraps around to index 0; backward stops at index 0 without wrapping. Example
        /// with 5 items from index 3: forward visits 4, 0, 1, 2 and then stops at 3; backward
        /// visits 2, 1, 0.
        /// </summary>
        public int GetNextPrevInternal(int currentItemIndex, bool forward)
        {
            var newPos = currentItemIndex;
            do
            {
                if (forward)
                {
                    newPos++;
                    if (newPos >= _items.Count)
                    {
                        if (currentItemIndex < 0)
                        {
                            return -1;
                        }

                        newPos = 0;
                    }
                }
                else
                {
                    newPos--;
                    if (newPos < 0)
                    {
                        return -1;
                    }
                }

                // A full lap back to the start means no other item qualifies. When starting from
                // -1 this never matches, so reaching the end of the list ends the search instead.
                if (newPos == currentItemIndex)
                {
                    return -1;
                }

                var model = _items[newPos];

                if (model.Type == ChecklistItemType.Header)
                {
                    continue;
                }

                if (model.IsSubitem && !model.IsSubitemEnabled)
                {
                    continue;
                }

                if (_isReadOnly)
                {
                    return newPos;
                }

                if (forward)
                {
                    // In edit mode moving forward skips finished items, except empty ones that
                    // need no value. Moving backward stops at any item.
                    if (!model.IsDone || (model.IsEmpty && !model.ItemValueRequired))
                    {
                        return newPos;
                    }
                }
                else
                {
                    return newPos;
                }
            } while (newPos != currentItemIndex);

            return -1;
        }

        /// <summary>
        /// In read-only mode this never raises an event. A list that is empty counts as all done
        /// and raises ListFinished.
        /// </summary>
        public async Task FinishIfAllItemsDone()
        {
            if (!_isReadOnly)
            {
                if (_items.All(model => model.IsDone))
                {
                    await OnListFinished();
                }
                else
                {
                    await OnListUnfinished();
                }
            }
        }

        protected virtual async Task OnListUnfinished()
        {
            if (ListUnfinished != null)
            {
                await ListUnfinished(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handles NoItemsFound event raised when no items found.
        /// </summary>
        protected virtual async Task OnNoItemsFound()
        {
            if (NoItemsFound != null)
            {
                await NoItemsFound(this, EventArgs.Empty);
            }
        }
    }
}
