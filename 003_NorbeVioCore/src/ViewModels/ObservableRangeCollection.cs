/*
 * ObservableCollection that applies bulk changes to its inner Items list directly, bypassing the
 * per-item events, and then raises one CollectionChanged plus Count and indexer notifications.
 * Add-mode events report the affected items and index; Reset-mode events tell listeners to re-read
 * the whole list. ReplaceRange builds on AddRange, and Replace builds on ReplaceRange.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace NorbeVio.Core.ViewModels
{
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public ObservableRangeCollection()
        {
        }

        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        /// <summary>
        /// Only Add and Reset are accepted; any other mode throws ArgumentException before anything
        /// changes.
        /// </summary>
        public void AddRange(IEnumerable<T> collection, NotifyCollectionChangedAction notificationMode = NotifyCollectionChangedAction.Add)
        {
            switch (notificationMode)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Reset:
                    if (null == collection)
                    {
                        throw new ArgumentNullException(nameof(collection));
                    }

                    // As in ObservableCollection, this rejects changes made from inside a
                    // CollectionChanged handler while other handlers are still attached.
                    CheckReentrancy();

                    // Taken before adding, because the Add event needs the index of the first new
                    // item: 3 items appended to a list of 5 are reported at index 5.
                    var startIndex = Count;

                    // A List<T> argument is used as-is in the event; any other sequence is
                    // enumerated once into a new list.
                    var itemsAdded = collection as List<T> ?? new List<T>(collection);

                    foreach (var item in itemsAdded)
                    {
                        Items.Add(item);
                    }

                    NotifyProperties();

                    OnCollectionChanged(notificationMode == NotifyCollectionChangedAction.Reset
                        ? new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset)
                        : new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, itemsAdded,
                            startIndex));
                    break;
                default:
                    throw new ArgumentException("Mode must be either Add or Reset for AddRange.", nameof(notificationMode));
            }
        }

        /// <summary>
        /// Items go in consecutively from startIndex: inserting [a,b] at 1 into [x,y] gives
        /// [x,a,b,y]. The Add event reports startIndex.
        /// </summary>
        public void InsertRange(IEnumerable<T> collection, int startIndex, NotifyCollectionChangedAction notificationMode = NotifyCollectionChangedAction.Add)
        {
            switch (notificationMode)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Reset:
                    if (null == collection)
                    {
                        throw new ArgumentNullException(nameof(collection));
                    }

                    CheckReentrancy();

                    var itemsAdded = collection as List<T> ?? new List<T>(collection);

                    var insertAt = startIndex;
                    foreach (var item in itemsAdded)
                    {
                        Items.Insert(insertAt, item);
                        insertAt++;
                    }

                    NotifyProperties();

                    OnCollectionChanged(notificationMode == NotifyCollectionChangedAction.Reset
                        ? new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset)
                        : new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, itemsAdded,
                            startIndex));
                    break;
                default:
                    throw new ArgumentException("Mode must be either Add or Reset for AddRange.", nameof(notificationMode));
            }
        }

        /// <summary>
        /// Removes by value, taking out the first matching occurrence once per entry in the
        /// argument, so listing an item twice removes two copies.
        /// </summary>
        public void RemoveRange(IEnumerable<T> collection, NotifyCollectionChangedAction notificationMode = NotifyCollectionChangedAction.Remove)
        {
            switch (notificationMode)
            {
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Reset:
                    if (null == collection)
                    {
                        throw new ArgumentNullException(nameof(collection));
                    }

                    CheckReentrancy();

                    // Reset mode removes the items, raises a single Reset event and returns early.
                    if (notificationMode == NotifyCollectionChangedAction.Reset)
                    {
                        foreach (var item in collection)
                        {
                            Items.Remove(item);
                        }

                        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

                        return;
                    }

                    // The copy becomes the event's item list. Entries that are not found are
                    // dropped from it so only real removals are reported, and i-- re-checks the
                    // slot the next entry shifted into. Removing [a,z] when z is absent reports
                    // just [a].
                    var clone = new List<T>(collection);

                    for (var i = 0; i < clone.Count;  i++)
                    {
                        if (!Items.Remove(clone[i]))
                        {
                            clone.RemoveAt(i);
                            i--;
                        }
                    }

                    NotifyProperties();

                    // Index -1 is passed because removed items may have been scattered across the
                    // list.
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove,
                        clone, -1));
                    break;
                default:
                    throw new ArgumentException("Mode must be either Remove or Reset for RemoveRange.", nameof(notificationMode));
            }
        }

        /// <summary>
        /// Reset is the default mode here, unlike the other range methods.
        /// </summary>
        public void RemoveRangeFromIndex(int startIndex, int count, NotifyCollectionChangedAction notificationMode = NotifyCollectionChangedAction.Reset)
        {
            switch (notificationMode)
            {
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Reset:
                    CheckReentrancy();

                    // Skip/Take clamp to the list, so a start or count past the end removes fewer
                    // items or none. The items are then removed by position, not by value.
                    var itemsToRemove = new List<T>(Items.Skip(startIndex).Take(count));

                    // The same index is removed on each pass because later items shift down: start
                    // 2 and count 3 on ten items removes the items originally at 2, 3 and 4.
                    for (var i = 0; i < itemsToRemove.Count; i++)
                    {
                        Items.RemoveAt(startIndex);
                    }

                    if (notificationMode == NotifyCollectionChangedAction.Reset)
                    {
                        NotifyProperties();
                        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                        return;
                    }

                    NotifyProperties();

                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, itemsToRemove,
                        startIndex));
                    return;
                default:
                    throw new ArgumentException("Mode must be either Remove or Reset for RemoveRange.", nameof(notificationMode));
            }
        }

        /// <summary>
        /// Replaces the entire contents with this single item.
        /// </summary>
        public void Replace(T item)
        {
            ReplaceRange(new[] { item });
        }

        /// <summary>
        /// The null check comes before Clear so a null argument leaves the contents untouched.
        /// Clearing Items raises no event, so the single Reset from AddRange covers both the clear
        /// and the refill.
        /// </summary>
        public void ReplaceRange(IEnumerable<T> collection)
        {
            if (null == collection)
            {
                throw new ArgumentNullException(nameof(collection));
            }

            Items.Clear();

            AddRange(collection, NotifyCollectionChangedAction.Reset);
        }

        /// <summary>
        /// "Item[]" is the property name bindings use for the indexer, so views re-read element
        /// values.
        /// </summary>
        private void NotifyProperties()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        }

        /// <summary>
        /// Raises Reset without changing anything, letting views re-read items whose contents
        /// changed in place.
        /// </summary>
        public void Refresh()
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
