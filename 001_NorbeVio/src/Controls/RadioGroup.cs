/*
 * Keeps at most one radio item checked in a horizontal row built by the base repeater. Each
 * rebuild subscribes to the items' ItemChecked events and matches SelectedItem to the items'
 * Checked flags. When an item raises ItemChecked, the others are unchecked and SelectedItem is
 * set. Setting SelectedItem runs its change handler, which checks that item and clears the rest.
 */
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace NorbeVio.Controls
{
    /// <summary>
    /// Repeater of radio items where one item is checked at a time: checking an item unchecks the
    /// others and makes it SelectedItem; setting SelectedItem checks it.
    /// </summary>
    public class RadioGroup<T> : RepeaterView<T> where T : RadioItemModel
    {
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(T), typeof(RadioGroup<T>), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((RadioGroup<T>)bindable).OnSelectedItemChanged((T)newValue));

        public T SelectedItem
        {
            get => (T)GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public RadioGroup()
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = 0;
        }

        protected override void UpdateChildren()
        {
            foreach (var item in Items)
            {
                // Removing the handler before adding it keeps one subscription per item when
                // children are rebuilt several times for the same items.
                item.ItemChecked -= OnItemChecked;
                item.ItemChecked += OnItemChecked;
            }

            // An existing SelectedItem wins over the Checked flags in the source; only when none
            // is set does the first checked item become selected.
            var checkedItem = Items.FirstOrDefault(i => i.Checked);
            if (SelectedItem != null)
                OnSelectedItemChanged(SelectedItem);
            else if (checkedItem != null)
                SelectedItem = checkedItem;

            base.UpdateChildren();
        }

        /// <summary>
        /// Rebuilt from ItemsSource on every read; entries that are not T are skipped, and a null
        /// source gives an empty array.
        /// </summary>
        private T[] Items => (ItemsSource as IEnumerable)?.OfType<T>().ToArray() ?? Array.Empty<T>();

        private void OnItemChecked(object sender, EventArgs e)
        {
            var checkedItem = (T)sender;
            foreach (var item in Items.Where(i => !ReferenceEquals(i, checkedItem)))
                item.Checked = false;
            SelectedItem = checkedItem;
        }

        private void OnSelectedItemChanged(T selectedItem)
        {
            if (selectedItem == null)
                return;
            selectedItem.Checked = true;
            foreach (var item in Items.Where(i => !ReferenceEquals(i, selectedItem)))
                item.Checked = false;
        }
    }
}
