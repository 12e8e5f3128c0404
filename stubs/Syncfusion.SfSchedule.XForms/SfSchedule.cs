// Stand-in for Syncfusion.SfSchedule.XForms (Syncfusion's calendar view): the members the UI (001) sets in
// XAML and calls. It keeps its appointments, view mode and shown dates, raises VisibleDatesChangedEvent when
// the shown dates change, and passes its settings the page's binding context; it draws nothing. Taps and drags
// are the host's: the event-args classes can be built by it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.SfSchedule.XForms
{
    /// <summary>
    /// Lacks WorkWeekView, which Syncfusion's ScheduleView also offers.
    /// </summary>
    public enum ScheduleView
    {
        DayView,
        WeekView,
        MonthView,
        TimelineView
    }

    public class VisibleDatesChangedEventArgs : EventArgs
    {
        public VisibleDatesChangedEventArgs(List<DateTime> visibleDates)
        {
            this.visibleDates = visibleDates;
        }

        public List<DateTime> visibleDates { get; }
    }

    public class CellTappedEventArgs : EventArgs
    {
        public object Appointment { get; set; }

        public DateTime Datetime { get; set; }
    }

    public class AppointmentDragStartingEventArgs : EventArgs
    {
        public object Appointment { get; set; }

        public bool Cancel { get; set; }
    }

    public class AppointmentDropEventArgs : EventArgs
    {
        public object Appointment { get; set; }

        public DateTime DropTime { get; set; }

        public bool Cancel { get; set; }
    }

    public class AppointmentStyle : BindableObject
    {
        public Color TextColor { get; set; }

        public Color SelectionTextColor { get; set; }
    }

    public class TimeIndicatorStyle : BindableObject
    {
        public string TextFormat { get; set; }
    }

    public class DragDropSettings : BindableObject
    {
        public TimeIndicatorStyle TimeIndicatorStyle { get; set; }
    }

    public class WeekLabelSettings : BindableObject
    {
        public string TimeFormat { get; set; }
    }

    public class DayLabelSettings : BindableObject
    {
        public string TimeFormat { get; set; }
    }

    public class TimelineLabelSettings : BindableObject
    {
        public string TimeFormat { get; set; }
    }

    public abstract class WorkHoursViewSettings : BindableObject
    {
        public static readonly BindableProperty WorkStartHourProperty =
            BindableProperty.Create(nameof(WorkStartHour), typeof(double), typeof(WorkHoursViewSettings), 9d);

        public static readonly BindableProperty WorkEndHourProperty =
            BindableProperty.Create(nameof(WorkEndHour), typeof(double), typeof(WorkHoursViewSettings), 18d);

        public double WorkStartHour
        {
            get => (double)GetValue(WorkStartHourProperty);
            set => SetValue(WorkStartHourProperty, value);
        }

        public double WorkEndHour
        {
            get => (double)GetValue(WorkEndHourProperty);
            set => SetValue(WorkEndHourProperty, value);
        }
    }

    public class WeekViewSettings : WorkHoursViewSettings
    {
        public WeekLabelSettings WeekLabelSettings { get; set; }
    }

    public class DayViewSettings : WorkHoursViewSettings
    {
        public DayLabelSettings DayLabelSettings { get; set; }
    }

    public class TimelineViewSettings : BindableObject
    {
        public int DaysCount { get; set; } = 7;

        public TimelineLabelSettings LabelSettings { get; set; }
    }

    public class ScheduleAppointmentMapping : BindableObject
    {
        public string StartTimeMapping { get; set; }

        public string EndTimeMapping { get; set; }

        public string SubjectMapping { get; set; }

        public string ColorMapping { get; set; }

        public string IsAllDayMapping { get; set; }

        public string MinHeightMapping { get; set; }
    }

    public class SfSchedule : View
    {
        public static readonly BindableProperty ScheduleViewProperty =
            BindableProperty.Create(nameof(ScheduleView), typeof(ScheduleView), typeof(SfSchedule), ScheduleView.WeekView,
                propertyChanged: (b, o, n) => ((SfSchedule)b).UpdateVisibleDates());

        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfSchedule));

        /// <summary>
        /// This stub never executes this command or the double-tap and long-press commands, whereas
        /// Syncfusion's schedule executes them when a cell is tapped, double-tapped or
        /// long-pressed.
        /// </summary>
        public static readonly BindableProperty CellTappedCommandProperty =
            BindableProperty.Create(nameof(CellTappedCommand), typeof(ICommand), typeof(SfSchedule));

        public static readonly BindableProperty CellDoubleTappedCommandProperty =
            BindableProperty.Create(nameof(CellDoubleTappedCommand), typeof(ICommand), typeof(SfSchedule));

        public static readonly BindableProperty CellLongPressedCommandProperty =
            BindableProperty.Create(nameof(CellLongPressedCommand), typeof(ICommand), typeof(SfSchedule));

        public static readonly BindableProperty TimeIntervalProperty =
            BindableProperty.Create(nameof(TimeInterval), typeof(double), typeof(SfSchedule), 60d);

        public static readonly BindableProperty FirstDayOfWeekProperty =
            BindableProperty.Create(nameof(FirstDayOfWeek), typeof(int), typeof(SfSchedule), 1,
                propertyChanged: (b, o, n) => ((SfSchedule)b).UpdateVisibleDates());

        public static readonly BindableProperty AllowAppointmentDragProperty =
            BindableProperty.Create(nameof(AllowAppointmentDrag), typeof(bool), typeof(SfSchedule), false);

        public static readonly BindableProperty ShowCurrentTimeIndicatorProperty =
            BindableProperty.Create(nameof(ShowCurrentTimeIndicator), typeof(bool), typeof(SfSchedule), false);

        private WeekViewSettings _weekViewSettings = new WeekViewSettings();
        private DayViewSettings _dayViewSettings = new DayViewSettings();
        private DateTime _shownDate = DateTime.Today;
        private List<DateTime> _visibleDates = new List<DateTime>();

        public event EventHandler<VisibleDatesChangedEventArgs> VisibleDatesChangedEvent;

        /// <summary>
        /// This stub never raises this event or AppointmentDrop, and AllowAppointmentDrag changes
        /// nothing here, whereas Syncfusion's schedule raises both events when the user drags an
        /// appointment and drops it.
        /// </summary>
        public event EventHandler<AppointmentDragStartingEventArgs> AppointmentDragStarting;

        public event EventHandler<AppointmentDropEventArgs> AppointmentDrop;

        public ScheduleView ScheduleView
        {
            get => (ScheduleView)GetValue(ScheduleViewProperty);
            set => SetValue(ScheduleViewProperty, value);
        }

        public IEnumerable DataSource
        {
            get => (IEnumerable)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        public ICommand CellTappedCommand
        {
            get => (ICommand)GetValue(CellTappedCommandProperty);
            set => SetValue(CellTappedCommandProperty, value);
        }

        public ICommand CellDoubleTappedCommand
        {
            get => (ICommand)GetValue(CellDoubleTappedCommandProperty);
            set => SetValue(CellDoubleTappedCommandProperty, value);
        }

        public ICommand CellLongPressedCommand
        {
            get => (ICommand)GetValue(CellLongPressedCommandProperty);
            set => SetValue(CellLongPressedCommandProperty, value);
        }

        public double TimeInterval
        {
            get => (double)GetValue(TimeIntervalProperty);
            set => SetValue(TimeIntervalProperty, value);
        }

        // 1 is Sunday, 2 Monday and so on.
        public int FirstDayOfWeek
        {
            get => (int)GetValue(FirstDayOfWeekProperty);
            set => SetValue(FirstDayOfWeekProperty, value);
        }

        public bool AllowAppointmentDrag
        {
            get => (bool)GetValue(AllowAppointmentDragProperty);
            set => SetValue(AllowAppointmentDragProperty, value);
        }

        public bool ShowCurrentTimeIndicator
        {
            get => (bool)GetValue(ShowCurrentTimeIndicatorProperty);
            set => SetValue(ShowCurrentTimeIndicatorProperty, value);
        }

        public bool EnableNavigation { get; set; }

        public AppointmentStyle AppointmentStyle { get; set; }

        public DragDropSettings DragDropSettings { get; set; }

        public ScheduleAppointmentMapping AppointmentMapping { get; set; }

        public TimelineViewSettings TimelineViewSettings { get; set; } = new TimelineViewSettings();

        public WeekViewSettings WeekViewSettings
        {
            get => _weekViewSettings;
            set => SetInheritedBindingContext(_weekViewSettings = value, BindingContext);
        }

        public DayViewSettings DayViewSettings
        {
            get => _dayViewSettings;
            set => SetInheritedBindingContext(_dayViewSettings = value, BindingContext);
        }

        public void NavigateTo(DateTime date)
        {
            _shownDate = date.Date;
            UpdateVisibleDates();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            SetInheritedBindingContext(_weekViewSettings, BindingContext);
            SetInheritedBindingContext(_dayViewSettings, BindingContext);
            UpdateVisibleDates();
        }

        // The shown dates are reported once the schedule has its binding context, so the page's
        // handlers and commands are in place.
        private void UpdateVisibleDates()
        {
            if (BindingContext == null)
                return;

            DateTime first;
            int count;
            switch (ScheduleView)
            {
                case ScheduleView.DayView:
                    first = _shownDate;
                    count = 1;
                    break;
                case ScheduleView.MonthView:
                    first = new DateTime(_shownDate.Year, _shownDate.Month, 1);
                    count = DateTime.DaysInMonth(first.Year, first.Month);
                    break;
                case ScheduleView.TimelineView:
                    first = _shownDate;
                    count = TimelineViewSettings?.DaysCount ?? 7;
                    break;
                default:
                    var firstDay = (DayOfWeek)((FirstDayOfWeek + 6) % 7);
                    first = _shownDate.AddDays(-(((int)_shownDate.DayOfWeek - (int)firstDay + 7) % 7));
                    count = 7;
                    break;
            }

            var dates = Enumerable.Range(0, count).Select(i => first.AddDays(i)).ToList();
            if (dates.SequenceEqual(_visibleDates))
                return;

            _visibleDates = dates;
            VisibleDatesChangedEvent?.Invoke(this, new VisibleDatesChangedEventArgs(dates));
        }
    }
}
