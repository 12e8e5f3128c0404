/*
 * Groups the travel log list by a field that the view model picks. On load, the view subscribes to
 * the view model's grouping-change event and applies a default grouping. Each change replaces the
 * list's group descriptors with one that orders date groups newest first.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Content.TravelLog.GroupHeader;
using NorbeVio.Shared;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.TravelLog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelLogView : AbsoluteLayout
    {
        /// <summary>
        /// Orders groups by calendar day, newest first, because y is compared against x; times
        /// within the same day count as equal.
        /// </summary>
        public class DateGroupComparer : IComparer<GroupResult>
        {
            public int Compare(GroupResult x, GroupResult y)
            {
                var firstDate = (DateTime) x?.Key;
                var secondDate = (DateTime) y?.Key;

                return secondDate.Date.CompareTo(firstDate.Date);
            }
        }


        private string TravelLogGroupingPrefix = "TravelLog_";

        public TravelLogView()
        {
            InitializeComponent();
        }

        private void ListView_OnLoaded(object sender, ListViewLoadedEventArgs e)
        {
            ((TravelLogViewModel) ListView.BindingContext).GroupingFieldChanged +=
                ViewModel_GroupingFieldChanged;

            // Nothing has raised the event yet, so ServiceCall_Date grouping is applied directly.
            var args = new EventArgs<GroupingFieldId>(GroupingFieldId.ServiceCall_Date);

            ViewModel_GroupingFieldChanged(this, args);
        }

        private void ViewModel_GroupingFieldChanged(object sender, EventArgs<GroupingFieldId> e)
        {
            // Strips the prefix from the enum name, so "TravelLog_X" becomes "X"; names without
            // the prefix stay unchanged.
            var propertyName = e.Value.ToString().Replace(TravelLogGroupingPrefix, string.Empty);

            // Only the first descriptor is checked, so an unchanged field is not regrouped.
            if (ListView.DataSource.GroupDescriptors.Count > 0 && ListView.DataSource.GroupDescriptors.First()
                    .PropertyName == propertyName)
                return;

            ListView.DataSource.GroupDescriptors.Clear();

            ListView.DataSource.GroupDescriptors.Add(
                new GroupDescriptor(propertyName)
                {
                    Comparer = new DateGroupComparer()
                });
        }
    }
}
