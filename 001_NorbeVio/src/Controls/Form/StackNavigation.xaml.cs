/*
 * Implements a Grid-based control that shows a picker of group levels and reports moves between
 * them through BackCommand. Setting ItemsSource rebuilds a per-instance list that starts with a
 * root entry, binds it to GroupsPicker and selects its last entry. A picker selection change
 * executes BackCommand with the picked entry, and tapping back executes it with the entry just
 * before the current selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using NorbeVio.Bll.Models;
using NorbeVio.Controls;
using NorbeVio.Extensions;
using NorbeVio.Resource;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Resource.Graphics;
using System.Windows.Input;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls.Form
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StackNavigation : Grid
    {
        /// <summary>
        /// Changes run ItemsSourceChanged; setting null clears the picker but leaves
        /// _internalPickerItems holding the previous list.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable<ItemGroupModel>), typeof(StackNavigation), default(IEnumerable<ItemGroupModel>), propertyChanged: ItemsSourceChanged);
        public static readonly BindableProperty BackCommandProperty = BindableProperty.Create("BackCommand", typeof(ICommand), typeof(StackNavigation));
        public static readonly BindableProperty PickerTitleProperty = BindableProperty.Create("PickerTitle", typeof(string), typeof(StackNavigation));

        /// <summary>
        /// Compared by reference in BackButton_OnTapped to tell whether the picker sits at the root
        /// level.
        /// </summary>
        private readonly ItemGroupModel _rootGroupPickerItem;
        /// <summary>
        /// Stays null until ItemsSource is first set to a non-null value.
        /// </summary>
        private List<ItemGroupModel> _internalPickerItems;

        private static void ItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (StackNavigation)bindable;
            if (view.ItemsSource == null)
            {
                view.GroupsPicker.ItemsSource = null;
                return;
            }

            // Root is always first, so index 0 is the root level; Union drops duplicates by
            // equality, so a source item equal to the root would not appear twice. Each
            // StackNavigation instance keeps its own list.
            view._internalPickerItems = new List<ItemGroupModel>(new[] { view._rootGroupPickerItem }.Union(view.ItemsSource));
            view.GroupsPicker.ItemsSource = view._internalPickerItems;
            // Selecting the last entry puts the picker on the deepest level; an empty source
            // selects the root itself. Example: source [A, B] gives [root, A, B] with B selected.
            view.GroupsPicker.SelectedItem = view._internalPickerItems.Last();
        }

        public IEnumerable<ItemGroupModel> ItemsSource
        {
            set { SetValue(ItemsSourceProperty, value); }
            get { return (IEnumerable<ItemGroupModel>)GetValue(ItemsSourceProperty); }
        }

        public string PickerTitle
        {
            set { SetValue(PickerTitleProperty, value); }
            get { return (string)GetValue(PickerTitleProperty); }
        }

        public ICommand BackCommand
        {
            set { SetValue(BackCommandProperty, value); }
            get { return (ICommand)GetValue(BackCommandProperty); }
        }

        public StackNavigation()
        {
            InitializeComponent();

            _rootGroupPickerItem = new ItemGroupModel(0, null, LocalizedStrings.SharedStrings.Common_OptionRoot, true);
        }

        private void GroupsPicker_OnSelectionChanged(object sender, EventArgs e)
        {
            // Passes the picked entry itself, possibly the root entry, so the command receives the
            // target level directly.
            BackCommand?.Execute(GroupsPicker.SelectedItem);
        }

        private void BackButton_OnTapped(object sender, EventArgs e)
        {
            // With no list yet or the root selected, the tap does nothing.
            if (_internalPickerItems != null && GroupsPicker.SelectedItem != _rootGroupPickerItem)
            {
                // Returns -1 when the selection is not in this instance's list, such as null; the
                // check below then ignores the tap.
                var indexSelected = _internalPickerItems.IndexOf((ItemGroupModel)GroupsPicker.SelectedItem);
                if (indexSelected < 1)
                    return;
                // Example: list [root, A, B] with B selected gives index 2, so A is passed; with A
                // selected, the root entry is passed.
                var item = _internalPickerItems[indexSelected - 1];
                BackCommand?.Execute(item);
            }
        }
    }
}
