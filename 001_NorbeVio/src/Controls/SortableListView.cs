/*
 * Syncfusion list view with bindable sorting, layout mode and grid template. A change of
 * LayoutMode or of the grid template swaps the layout manager and the item template. A grid mode
 * gets its column count and the grid template; a linear mode gets the template that was in use
 * before the grid. A change of Sortings is passed to UpdateSorting.
 */
using System.Collections.Generic;
using NorbeVio.Controls.Common;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace NorbeVio.Controls
{
    /// <summary>
    /// List view that applies the view model's Sortings to its data source, and switches between a
    /// linear list and a grid (LayoutMode), showing ItemTemplate_GridLayout in the grid.
    /// </summary>
    public class SortableListView : SfListView
    {
        public static readonly BindableProperty SortingsProperty = BindableProperty.Create(nameof(Sortings), typeof(IEnumerable<FieldDescriptor>), typeof(SortableListView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((SortableListView)bindable).UpdateSorting((IEnumerable<FieldDescriptor>)newValue, false));

        public static readonly BindableProperty LayoutModeProperty = BindableProperty.Create(nameof(LayoutMode), typeof(BaseLayoutMode), typeof(SortableListView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((SortableListView)bindable).UpdateLayoutMode());

        public static readonly BindableProperty ItemTemplate_GridLayoutProperty = BindableProperty.Create(nameof(ItemTemplate_GridLayout), typeof(DataTemplate), typeof(SortableListView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((SortableListView)bindable).UpdateLayoutMode());

        /// <summary>
        /// Remembers the list template while the grid template is shown, so switching back can
        /// restore it.
        /// </summary>
        private DataTemplate _linearItemTemplate;

        public IEnumerable<FieldDescriptor> Sortings
        {
            get => (IEnumerable<FieldDescriptor>)GetValue(SortingsProperty);
            set => SetValue(SortingsProperty, value);
        }

        public BaseLayoutMode LayoutMode
        {
            get => (BaseLayoutMode)GetValue(LayoutModeProperty);
            set => SetValue(LayoutModeProperty, value);
        }

        public DataTemplate ItemTemplate_GridLayout
        {
            get => (DataTemplate)GetValue(ItemTemplate_GridLayoutProperty);
            set => SetValue(ItemTemplate_GridLayoutProperty, value);
        }

        private void UpdateLayoutMode()
        {
            if (LayoutMode is GridLayoutMode gridMode)
            {
                // The template is saved only once, so a second grid update does not store the grid
                // template as the list template.
                if (_linearItemTemplate == null)
                    _linearItemTemplate = ItemTemplate;
                // SpanCount is the column count; for example, ColumnCount 3 lays items out three
                // to a row.
                LayoutManager = new GridLayout { SpanCount = gridMode.ColumnCount };
                // Without a grid template, the grid keeps showing the current template.
                if (ItemTemplate_GridLayout != null)
                    ItemTemplate = ItemTemplate_GridLayout;
            }
            else if (LayoutMode != null)
            {
                // Reached only for a non-null mode that is not a grid; a null LayoutMode leaves
                // layout and template unchanged.
                LayoutManager = new LinearLayout();
                if (_linearItemTemplate != null)
                    ItemTemplate = _linearItemTemplate;
            }
        }
    }
}
