/*
 * Code-behind for a tasks screen whose list and schedule sit inside lazily loaded tab views and
 * are looked up by name there, which is why every use of ListView or Schedule is null-checked.
 * When a MyTasksListViewModel becomes the binding context, the view registers itself as that
 * model's list updater and listens for its ScheduleSelectedDate changes. Such a change, or the
 * schedule tab turning active, moves the schedule to the selected date on the main thread. Item
 * refresh, visibility and sorting requests from the model go straight to the list.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Content.Templates;
using NorbeVio.Controls;
using NorbeVio.Controls.Common;
using NorbeVio.Controls.Form;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Navigation;
using NorbeVio.Shared;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MyTasks
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTasksListView : AbsoluteLayout, IListViewItemUpdate, IInvalidatableView
    {
        private SortableListView ListView => ListTabLazyLoadContentView.FindByName<SortableListView>("ListView1");
        private Syncfusion.SfSchedule.XForms.SfSchedule Schedule => ScheduleTabLazyLoadContentView.FindByName<Syncfusion.SfSchedule.XForms.SfSchedule>("SfSchedule1");
        public MyTasksListView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            ScheduleTabLazyLoadContentView.IsActiveChanged += ScheduleTabLazyLoadContentView_IsActiveChanged;

            if (BindingContext is MyTasksListViewModel vm)
            {
                vm.ListViewItemUpdater = this;

                vm.PropertyChanged += Vm_PropertyChanged;
            }
        }

        private async void ScheduleTabLazyLoadContentView_IsActiveChanged(bool active)
        {
            if (active)
            {
                // Navigation runs only on activation, half a second later, and not on
                // deactivation.
                await Task.Delay(500);
                UpdateVisibleScheduleDate();
            }
        }

        private void Vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MyTasksListViewModel.ScheduleSelectedDate))
            {
                UpdateVisibleScheduleDate();
            }
        }

        private void UpdateVisibleScheduleDate()
        {
            ThreadHelper.BeginInvokeOnMainThread(() =>
            {
                if (Schedule != null)
                {
                    Schedule.EnableNavigation = true;

                    if (BindingContext is MyTasksListViewModel vm)
                    {
                        // GetValueOrDefault turns a null date into DateTime.MinValue, so both a
                        // null and a MinValue date leave the schedule where it is.
                        if (vm.ScheduleSelectedDate.GetValueOrDefault() != System.DateTime.MinValue)
                        {
                            Schedule.NavigateTo(vm.ScheduleSelectedDate.GetValueOrDefault());
                        }
                    }
                }
            });
        }

        public void RefreshListViewItem(object item)
        {
            ListView?.RefreshItem(item);
        }

        public void ForceUpdateItemVisibility(object item)
        {
            ListView?.ForceUpdateItemVisibility(item);
        }

        public void ForceUpdateSortings(System.Collections.Generic.IEnumerable<FieldDescriptor> sortings)
        {
            ListView?.UpdateSorting(sortings, forceUpdate: true);
        }

        public Task Invalidate(bool navigatedBackward)
        {
            ListView?.ForceUpdateSelectionVisibility();

            // Finishes at once; the false result carries nothing, because the declared return type
            // is a plain Task.
            return Task.FromResult(false);
        }

        #region Event Handlers

        private void SfSchedule1_OnVisibleDatesChangedEvent(object sender, Syncfusion.SfSchedule.XForms.VisibleDatesChangedEventArgs e)
        {
            var headerLabel = ScheduleTabLazyLoadContentView.FindByName<Label>("HeaderLabel");
            if (headerLabel != null)
            {
                // The header shows the week string for the first visible date; First throws if
                // visibleDates is empty.
                headerLabel.Text = DateHelper.GetWeekString(e.visibleDates.First());
            }
        }

        #endregion
    }
}
