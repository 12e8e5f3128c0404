/*
 * Backs a popup where the user picks the task scheduler's time interval, its snap interval and
 * which device calendars to include, each calendar with an indicator color. OnInitializeAsync
 * builds the picker lists and preselects entries from shared preferences. Calendars are read only
 * when calendar-read permission is granted. The color command opens a nested popup whose callback
 * changes the same ExternalCalendarInfo object a picker item holds. Save closes the popup, writes
 * the selections back to preferences, then runs the caller's SaveAction.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using Plugin.Calendars;
using Plugin.Calendars.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorbeVio.Content.MyTasks
{
	public class MyTasksSchedulerOptionsViewModel : ContentViewModel<MyTasksSchedulerOptionsViewModel.NavigationData>
	{
		private readonly ISharedPreferences _sharedPreferences;
		private readonly ILingvoNumericResolver _lingvoResolver;

		private List<PickerItemModel> _timeIntervals;

		public List<PickerItemModel> TimeIntervals
		{
			get => _timeIntervals;
			set => SetField(ref _timeIntervals, value);
		}

		private PickerItemModel _selectedTimeInterval;

		public PickerItemModel SelectedTimeInterval
		{
			get => _selectedTimeInterval;
			set => SetField(ref _selectedTimeInterval, value);
		}

		private List<PickerItemModel> _snapTimeIntervals;

		public List<PickerItemModel> SnapTimeIntervals
		{
			get => _snapTimeIntervals;
			set => SetField(ref _snapTimeIntervals, value);
		}

		private PickerItemModel _selectedSnapTimeInterval;

		public PickerItemModel SelectedSnapTimeInterval
		{
			get => _selectedSnapTimeInterval;
			set => SetField(ref _selectedSnapTimeInterval, value);
		}

		private List<PickerItemModel> _externalCalendars;

		public List<PickerItemModel> ExternalCalendars
		{
			get => _externalCalendars;
			set => SetField(ref _externalCalendars, value);
		}

		/// <summary>
		/// Holds PickerItemModel instances taken from ExternalCalendars; Save casts each element
		/// back, so an element of any other type would throw InvalidCastException.
		/// </summary>
		private ObservableRangeCollection<object> _selectedExternalCalendars;

		public ObservableRangeCollection<object> SelectedExternalCalendars
		{
			get => _selectedExternalCalendars;
			set => SetField(ref _selectedExternalCalendars, value);
		}

		public ICommand SaveCommand { get; }
		public ICommand CancelCommand { get; }
		public ICommand CalendarColorSelectCommand { get; }

		public MyTasksSchedulerOptionsViewModel(ISharedPreferences sharedPreferences, ILingvoNumericResolver lingvoResolver)
		{
			_sharedPreferences = sharedPreferences;
			_lingvoResolver = lingvoResolver;

			SaveCommand = new CustomCommand(Save);
			CancelCommand = new CustomCommand(async () => await Dialog.ClosePopupAsync());
			CalendarColorSelectCommand = new CustomCommand<PickerItemModel>(CalendarColorSelectCommandExecute);
		}

		protected override async Task OnInitializeAsync()
		{
			// Ids are minutes while labels use the display unit, e.g. Id 60 is resolved as count 1
			// with the hour singular and plural forms.
			TimeIntervals = new List<PickerItemModel>()
			{
				new PickerItemModel(15, _lingvoResolver.Resolve(15, SharedStrings.Common_Minute_Si, SharedStrings.Common_Minute_Pl)),
				new PickerItemModel(30, _lingvoResolver.Resolve(30, SharedStrings.Common_Minute_Si, SharedStrings.Common_Minute_Pl)),
				new PickerItemModel(60, _lingvoResolver.Resolve(1, SharedStrings.Common_Hour_Si, SharedStrings.Common_Hour_Pl)),
				new PickerItemModel(120, _lingvoResolver.Resolve(2, SharedStrings.Common_Hour_Si, SharedStrings.Common_Hour_Pl)),
				new PickerItemModel(240, _lingvoResolver.Resolve(4, SharedStrings.Common_Hour_Si, SharedStrings.Common_Hour_Pl)),
			};

			// If the stored value matches no Id, the selection stays null and Save then leaves
			// that preference unchanged.
			SelectedTimeInterval = TimeIntervals.FirstOrDefault(x => x.Id == _sharedPreferences.MyTasksScheduleTimeInterval);

			var snapValues = new List<int>() { 1, 5, 10, 15, 30 };
			SnapTimeIntervals = snapValues.Select(x => new PickerItemModel(x, _lingvoResolver.Resolve(x, SharedStrings.Common_Minute_Si, SharedStrings.Common_Minute_Pl))).ToList();
			SelectedSnapTimeInterval = SnapTimeIntervals.FirstOrDefault(x => x.Id == _sharedPreferences.MyTasksScheduleSnapTimeInterval);

			ExternalCalendars = new List<PickerItemModel>();
			SelectedExternalCalendars = new ObservableRangeCollection<object>();

			if (await PermissionsHelper.CheckAndRequestAsync<Permissions.CalendarRead>())
			{
				try
				{
					var calendars = await CrossCalendars.Current.GetCalendarsAsync();
					var cachedInfo = _sharedPreferences.MyTasksScheduleExternalCalendars;

					// Ids start at 1 and grow only for calendars that are kept, so they follow
					// list position rather than identifying a calendar across runs.
					var index = 1L;
					foreach (var calendar in calendars)
					{
						// A cached entry means the calendar was chosen before; reusing that object
						// keeps its stored color.
						var info = cachedInfo.FirstOrDefault(x => x.ExternalID == calendar.ExternalID);

						// A calendar with this exact name is left out of the list entirely and
						// uses no index.
						if (!string.Equals(calendar.Name, "Handyman"))
						{
							// A calendar with no cached entry gets fresh info with the default
							// color and starts unselected.
							var calendarInfo = info ?? new ExternalCalendarInfo() { ExternalID = calendar.ExternalID, Color = ExternalCalendarInfo.DefaultColor };
							var item = new PickerItemModel()
							{
								Id = index,
								Text = calendar.Name + " (" + calendar.AccountName + ")",
								Value = calendarInfo,
								IndicatorVisible = true,
								IndicatorColor = calendarInfo.Color ?? ExternalCalendarInfo.DefaultColor,
								IndicatorClickCommand = CalendarColorSelectCommand
							};
							ExternalCalendars.Add(item);
							// Adding the same item instance that sits in ExternalCalendars lets
							// the picker match the preselection.
							if (info != null)
								SelectedExternalCalendars.Add(item);
							index++;
						}
					}
				}
				catch (Exception ex)
				{
					//ignore
				}
			}
		}

		private async Task CalendarColorSelectCommandExecute(PickerItemModel calendar)
		{
			// Value is always an ExternalCalendarInfo, as OnInitializeAsync builds every calendar
			// item that way.
			var calendarInfo = (ExternalCalendarInfo)calendar.Value;
			var colors = new List<Color>() { Color.Red, Color.Orange, Color.Gold, Color.Green, Color.Blue, Color.Magenta, Color.LightGray };
			// The callback updates both the stored info and the visible indicator; the new color
			// is persisted only if the calendar is selected when Save runs.
			Func<Color, Task> selectAction = (color) =>
			{
				calendarInfo.Color = color;
				calendar.IndicatorColor = color;
				return Task.CompletedTask;
			};

			var navigationData = new CalendarColorSelectorViewModel.NavigationData(calendarInfo.Color ?? ExternalCalendarInfo.DefaultColor, colors, selectAction);
			await Dialog.ShowPopupAsync<CalendarColorSelectorViewModel, CalendarColorSelectorViewModel.NavigationData>(navigationData, PopupStyles.Auto(), true);
		}

		private async Task Save()
		{
			// The popup closes before preferences are written.
			await Dialog.ClosePopupAsync();

			if (SelectedSnapTimeInterval != null)
				_sharedPreferences.MyTasksScheduleSnapTimeInterval = (int)SelectedSnapTimeInterval.Id;

			if (SelectedTimeInterval != null)
				_sharedPreferences.MyTasksScheduleTimeInterval = (int)SelectedTimeInterval.Id;

			// The whole stored list is replaced, so unselected calendars are dropped and their
			// colors are lost.
			_sharedPreferences.MyTasksScheduleExternalCalendars = SelectedExternalCalendars
				.Select(x => (ExternalCalendarInfo)((PickerItemModel)x).Value)
				.ToList();

			// SaveAction is optional and runs after the preferences are written, so the caller
			// reads the new values.
			if (Context.SaveAction != null)
				await Context.SaveAction();
		}

		/// <summary>
		/// Passed in by the opener to receive a callback after a successful save.
		/// </summary>
		public class NavigationData
		{
			public Func<Task> SaveAction { get; }

			public NavigationData(Func<Task> saveAction)
			{
				SaveAction = saveAction;
			}
		}
	}
}
