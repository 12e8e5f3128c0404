/*
 * Attached property that groups an SfListView's data source by the named field each time the value
 * set from code or XAML changes.
 */
using System;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace NorbeVio.Controls.Common
{
    public static class SfListViewAttachedProperties
    {
        public static readonly BindableProperty GroupingFieldProperty = BindableProperty.CreateAttached("GroupingField",
            typeof(string), typeof(SfListView), string.Empty, propertyChanged: OnGroupingFieldChanged);

        public static string GetGroupingField(BindableObject view) => (string)view.GetValue(GroupingFieldProperty);

        public static void SetGroupingField(BindableObject view, string value) => view.SetValue(GroupingFieldProperty, value);

        private static void OnGroupingFieldChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // The cast throws if the property is attached to anything but an SfListView.
            var listview = (SfListView)bindable;
            var field = (string)newvalue;

            // A null or empty field removes all grouping. Any other value adds a descriptor on top
            // of the existing ones, so setting A and then B groups by both.
            if (String.IsNullOrEmpty(field))
            {
                listview.DataSource.GroupDescriptors.Clear();
                return;
            }

            listview.DataSource.GroupDescriptors.Add(new GroupDescriptor(field));
        }
    }
}
