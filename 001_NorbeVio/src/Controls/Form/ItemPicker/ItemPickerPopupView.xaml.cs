/*
 * Hosts the picker popup's list, sorting it through the Sorting property and filtering it with the
 * view model's FilterItems when the binding context changes or the view model raises
 * ExecutePrefilter. It also grows its own HeightRequest for item views taller than the 49-unit
 * row, counting each bound item once until the binding context changes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using NorbeVio.Controls.Common;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls.Form.ItemPicker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemPickerPopupView : StackLayout
    {
        /// <summary>
        /// The last argument is the coerce callback, so the sort reaches the list view while the
        /// value is coerced.
        /// </summary>
        public static readonly BindableProperty SortingProperty = BindableProperty.Create(nameof(Sorting), typeof(FieldDescriptor), typeof(ItemPickerView), null, BindingMode.OneWay, null, null, null, EvaluateSortingChange);

        public const double PopupItemHeight = 49;

        private HashSet<object> measuredItems = new HashSet<object>();

        public ItemPickerPopupView()
        {
            InitializeComponent();
        }


        public FieldDescriptor Sorting
        {
            get => (FieldDescriptor)GetValue(SortingProperty);
            set => SetValue(SortingProperty, value);
        }

        /// <summary>
        /// Returns the value unchanged; a null value or a list view that is not a SortableListView
        /// leaves sorting as it was.
        /// </summary>
        private static object EvaluateSortingChange(BindableObject bindable, object value)
        {
            if (value is FieldDescriptor newSorting && bindable is ItemPickerPopupView itemPicker && itemPicker.ListView is SortableListView listView)
            {
                listView.UpdateSorting(new[] { newSorting });
            }

            return value;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Forgets items measured under the previous context so their heights count again.
            measuredItems.Clear();

            if (BindingContext is ItemPickerPopupViewModel viewModel)
            {
                viewModel.ExecutePrefilter += Prefilter_ExecutePrefiltering;
                UpdateFilter();
            }
        }


        private void Prefilter_ExecutePrefiltering(object sender, System.EventArgs e)
        {
            UpdateFilter();
        }


        /// <summary>
        /// Assumes BindingContext is an ItemPickerPopupViewModel; RefreshFilter reapplies the newly
        /// assigned delegate.
        /// </summary>
        private void UpdateFilter()
        {
            ListView.DataSource.Filter = ((ItemPickerPopupViewModel)BindingContext).FilterItems;
            ListView.DataSource.RefreshFilter();
        }

        private void ListView_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == SfListView.ItemsSourceProperty.PropertyName)
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    ListView.ForceUpdateItemSize(-1);
                }
            }
        }

        private void ListItemView_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Height))
            {
                if (sender is View item)
                {
                    var boundItem = item.BindingContext;
                    if (boundItem != null && !measuredItems.Contains(boundItem))
                    {
                        measuredItems.Add(boundItem);

                        // A non-positive HeightRequest means none is set yet, so the current
                        // height becomes the base.
                        if (HeightRequest <= 0)
                        {
                            HeightRequest = Height;
                        }

                        // Only the excess over the row height is added: a 69-unit item adds 20,
                        // and a 40-unit item adds nothing.
                        if (item.Height > PopupItemHeight)
                        {
                            HeightRequest += item.Height - PopupItemHeight;
                        }
                    }
                }
            }
        }

    }
}
