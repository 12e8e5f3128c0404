/*
 * Lets the user pick which task statuses to show, with one checkbox flag per status. On
 * initialization the flags are filled from the filter list saved in shared preferences. On OK the
 * flags are turned back into a list, saved to preferences and handed back to the previous screen
 * as a ScreenResult. Cancel only navigates back and leaves preferences unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Threading.Tasks;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models;

namespace NorbeVio.Content.MyTasks
{
    public class MyTasksListFilterViewModel : ContentViewModel<NullContext>
    {
        private readonly ISharedPreferences _preferences;

        public bool IsNotActiveMyTask { get; set; }
        public bool IsStartedMyTask { get; set; }
        public bool IsPausedMyTask { get; set; }
        public bool IsFinishedMyTask { get; set; }
        public bool IsActiveMyTask { get; set; }

        /// <summary>
        /// Chosen statuses; an empty list stands for all five, both when it is saved and when it is
        /// read back on initialization.
        /// </summary>
        public List<AppointmentTaskStatus> ActiveFilters { get; set; }

        public ICommand CancelCommand { get; }
        public ICommand OkCommand { get; }

        public MyTasksListFilterViewModel(MenuController menuController, ISharedPreferences preferences)
        {
            _preferences = preferences;

            // Navigates back without a ScreenResult, so the caller receives no new filters.
            CancelCommand = new CustomCommand(async () =>
            {
                await Navigation.NavigateBackAsync();
            });

            OkCommand = new CustomCommand(SaveCommandHandler);
        }

        /// <summary>
        /// Rebuilds ActiveFilters from the five flags, stores it and returns it to the previous
        /// screen.
        /// </summary>
        private async Task SaveCommandHandler()
        {
            if (ActiveFilters == null)
            {
                ActiveFilters = new List<AppointmentTaskStatus>();
            }
            else
            {
                ActiveFilters.Clear();
            }

            // When every box is checked, the list is left empty, which OnInitializeAsync reads as
            // all selected; for example, ticking all five saves [] rather than five entries.
            if (IsNotActiveMyTask && IsActiveMyTask && IsFinishedMyTask && IsPausedMyTask && IsStartedMyTask)
            {
            }
            else
            {
                if (IsNotActiveMyTask)
                    ActiveFilters.Add(AppointmentTaskStatus.NotActive);

                if (IsActiveMyTask)
                    ActiveFilters.Add(AppointmentTaskStatus.Active);

                if (IsFinishedMyTask)
                    ActiveFilters.Add(AppointmentTaskStatus.Finished);

                if (IsPausedMyTask)
                    ActiveFilters.Add(AppointmentTaskStatus.Paused);

                if (IsStartedMyTask)
                    ActiveFilters.Add(AppointmentTaskStatus.Started);
            }

            // Saved before navigating, so the next opening of this screen starts from this choice.
            _preferences.MyTasksLastFilters = this.ActiveFilters;

            // SettingsChanged is true on every OK, even when nothing was altered.
            var result = new ScreenResult(true, ActiveFilters);

            await Navigation.NavigateBackAsync(result);
        }

        protected override Task OnInitializeAsync()
        {
            ActiveFilters = _preferences.MyTasksLastFilters;

            // A missing saved filter is treated as empty, which checks every box below.
            if (ActiveFilters == null)
            {
                ActiveFilters = new List<AppointmentTaskStatus>();
            }

            // Flags are only ever set to true here; for example, a saved [Paused] checks only
            // IsPausedMyTask and leaves the rest at their default false.
            if (ActiveFilters.Contains(AppointmentTaskStatus.NotActive) || ActiveFilters.Count == 0)
            {
                IsNotActiveMyTask = true;
            }

            if (ActiveFilters.Contains(AppointmentTaskStatus.Active) || ActiveFilters.Count == 0)
            {
                IsActiveMyTask = true;
            }

            if (ActiveFilters.Contains(AppointmentTaskStatus.Finished) || ActiveFilters.Count == 0)
            {
                IsFinishedMyTask = true;
            }

            if (ActiveFilters.Contains(AppointmentTaskStatus.Paused) || ActiveFilters.Count == 0)
            {
                IsPausedMyTask = true;
            }

            if (ActiveFilters.Contains(AppointmentTaskStatus.Started) || ActiveFilters.Count == 0)
            {
                IsStartedMyTask = true;
            }

            return Task.FromResult(false);

        }

        /// <summary>
        /// Result passed back through NavigateBackAsync when OK is pressed.
        /// </summary>
        public class ScreenResult
        {
            public bool SettingsChanged { get; set; }

            public List<AppointmentTaskStatus> ActiveFilters { get; set; }

            public ScreenResult(bool settingsChanged, List<AppointmentTaskStatus> activeFilters)
            {
                SettingsChanged = settingsChanged;
                ActiveFilters = activeFilters;
            }
        }
    }

}
