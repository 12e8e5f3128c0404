/*
 * Code-behind for an events list screen that connects view model events to a Syncfusion list view.
 * It opens a date picker on request, groups the list by a field chosen by an event or read from
 * shared preferences, and collapses or expands groups according to a stored per-screen setting.
 * Grouping is first applied when the list loads and again whenever the view model raises
 * GroupingFieldChanged. ScreenId is read from the binding context, so the preference-reading
 * handlers need an EventsListViewModel to be bound.
 */
using System;
using System.Linq;
using NorbeVio.Bll.Enums;
using NorbeVio.Core.Navigation;
using NorbeVio.Shared;
using NorbeVio.Controls.Common;
using NorbeVio.Bll.SharedPreferences;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EventArgs = System.EventArgs;

namespace NorbeVio.Content.Events
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventsListView : IInvalidatableView
    {
        /// <summary>
        /// Removed from the enum name to get the grouped property, so a value named EventList_X
        /// groups by property "X".
        /// </summary>
        private const string EventListGroupingsPrefix = "EventList_";
        private string ScreenId => (BindingContext as EventsListViewModel).ScreenId;
        private readonly ISharedPreferences _sharedPreferences;
        /// <summary>
        /// A single instance is kept so the same descriptor can be removed by reference when
        /// grouping is cleared.
        /// </summary>
        private readonly SortDescriptor _groupingSortDescriptor = new SortDescriptor("StateName");

        public EventsListView(ISharedPreferences sharedPreferences)
        {
            InitializeComponent();
            _sharedPreferences   = sharedPreferences;
        }
        protected override void OnBindingContextChanged()
        {
            if (BindingContext is EventsListViewModel orderListViewModel)
            {
                orderListViewModel.ShowDatePicker   += EventsListViewModel_ShowDatePicker;
            }
            base.OnBindingContextChanged();
        }

        private async void EventsListViewModel_ShowDatePicker(object sender, EventArgs e)
        {
            await DateEditor.OpenPicker();
        }

        private void ListView_OnLoaded(object sender, ListViewLoadedEventArgs e)
        {
            var viewModel = (EventsListViewModel) ListView.BindingContext;
            viewModel.GroupingFieldChanged      += EventListView_GroupingFieldChanged;
            viewModel.CollapseGroups            += ViewModel_CollapseGroups;
            // Null arguments make the handler fall back to the stored grouping field.
            EventListView_GroupingFieldChanged(null, null);
        }
        private void ViewModel_CollapseGroups(object sender, EventArgs e)
        {
            if (_sharedPreferences.GetShouldCollapseGroups(ScreenId))
            {
                ListView.CollapseAll();
            }
            else
            {
                ListView.ExpandAll();
            }
        }

        private void EventListView_GroupingFieldChanged(object sender, EventArgs<GroupingFieldId> e)
        {
            // An event value wins; without one, the stored field for this screen is used, with
            // None as the default.
            var groupingIsSelected = e?.Value ?? _sharedPreferences.GetGroupingField(ScreenId, GroupingFieldId.None);


            // Entered when a grouping is chosen, or when nothing is grouped yet; None with
            // existing groups falls through to the removal below.
            if (groupingIsSelected != GroupingFieldId.None || ListView.DataSource.GroupDescriptors.Count <= 0)
            {
                var groupingName = groupingIsSelected.ToString().Replace(EventListGroupingsPrefix, string.Empty);
                if (groupingIsSelected != GroupingFieldId.None)
                {
                    // Returning when the same property is already grouped avoids adding the sort
                    // descriptor a second time.
                    if (ListView.DataSource.GroupDescriptors.Count > 0 &&
                        ListView.DataSource.GroupDescriptors.First().PropertyName == groupingName)
                        return;
                    ListView.DataSource.GroupDescriptors.Clear();
                    ListView.DataSource.GroupDescriptors.Add(new GroupDescriptor(groupingName));
                    ListView.DataSource.SortDescriptors.Add(_groupingSortDescriptor);
                }
                // Reapplies the stored collapse state after grouping changes.
                ViewModel_CollapseGroups(null, null);
                return;
            }

            ListView.DataSource.GroupDescriptors.Clear();
            ListView.DataSource.SortDescriptors.Remove(_groupingSortDescriptor);
        }

        public System.Threading.Tasks.Task Invalidate(bool navigatedBackward)
        {
            ListView.ForceUpdateSelectionVisibility();
            // The work is synchronous, so an already completed task is returned.
            return System.Threading.Tasks.Task.FromResult(false);
        }
    }
}
