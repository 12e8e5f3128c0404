/*
 * Picker that mirrors an arbitrary ItemsSource into its string Items, using each element's
 * ToString with null shown as an empty string, and keeps a two-way SelectedItem in step with
 * SelectedIndex. Assigning ItemsSource rebuilds Items and, for observable collections, subscribes
 * a handler that replays resets, removals and insertions. A user pick raises SelectedIndexChanged,
 * which looks up the element at that position; setting SelectedItem looks up its position and
 * writes SelectedIndex.
 */
using NorbeVio.Core.Extensions;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace NorbeVio.Controls
{
    public class PickerBindable : Picker
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(PickerBindable), null,
                propertyChanged: OnItemsSourcePropertyChanged);

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(PickerBindable), null,
                BindingMode.TwoWay, propertyChanged: OnSelectedItemPropertyChanged);

        /// <summary>
        /// The handler subscribed to the current observable source, kept so it can be detached when
        /// ItemsSource is replaced.
        /// </summary>
        private NotifyCollectionChangedEventHandler itemsSourceCollectionChanged;

        public PickerBindable()
        {
            SelectedIndexChanged += PickerBindable_SelectedIndexChanged;
        }

        /// <summary>
        /// Walks ItemsSource counting positions; with [a, b, c] and SelectedIndex 2 it sets
        /// SelectedItem to c, while -1 or an index past the end matches nothing and leaves
        /// SelectedItem as it was.
        /// </summary>
        private void PickerBindable_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (ItemsSource != null)
            {
                var index = 0;
                var selectedIndex = SelectedIndex;

                foreach (var item in ItemsSource)
                {
                    if (index == selectedIndex)
                    {
                        SelectedItem = item;
                        break;
                    }

                    index++;
                }
            }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        private static void OnItemsSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (PickerBindable)bindable;
            if (oldValue is INotifyCollectionChanged oldIncc && picker.itemsSourceCollectionChanged != null)
                oldIncc.CollectionChanged -= picker.itemsSourceCollectionChanged;
            if (newValue is INotifyCollectionChanged incc)
            {
                picker.itemsSourceCollectionChanged = (sender, args) =>
                {
                    // A reset carries no item lists, so Items is rebuilt from the whole
                    // collection.
                    if (args.Action == NotifyCollectionChangedAction.Reset)
                    {
                        picker.Items.Clear();
                        foreach (var item in (IEnumerable)sender)
                            picker.Items.Add((item ?? "").ToString());
                        return;
                    }

                    if (args.OldItems != null)
                    {
                        foreach (var removed in args.OldItems)
                        {
                            // Removes by text, so the first entry whose string matches goes, not
                            // necessarily the one at the removed position.
                            picker.Items.Remove((removed ?? "").ToString());
                        }
                    }

                    if (args.NewItems != null)
                    {
                        // A starting index of -1 appends; otherwise items are inserted in order,
                        // for example two items at index 3 land at 3 and 4.
                        var insertIndex = args.NewStartingIndex;
                        foreach (var added in args.NewItems)
                        {
                            if (insertIndex >= 0)
                                picker.Items.Insert(insertIndex++, (added ?? "").ToString());
                            else
                                picker.Items.Add((added ?? "").ToString());
                        }
                    }
                };
                incc.CollectionChanged += picker.itemsSourceCollectionChanged;
            }

            // A null source leaves the current Items untouched; the old handler has already been
            // detached above.
            if (newValue == null)
                return;

            picker.Items.Clear();
            foreach (var item in (IEnumerable)newValue)
                picker.Items.Add((item ?? "").ToString());
        }

        private static void OnSelectedItemPropertyChanged(BindableObject bindable, object value, object newValue)
        {
            if (value != newValue)
            {
                var picker = ((PickerBindable)bindable);
                if (picker.ItemsSource != null)
                {
                    var index = picker.ItemsSource.Cast<object>().IndexOf(picker.SelectedItem);
                    // Writing only on a difference avoids a redundant SelectedIndexChanged round
                    // trip back into SelectedItem.
                    if (picker.SelectedIndex != index)
                        picker.SelectedIndex = index;
                }
            }
        }
    }
}
