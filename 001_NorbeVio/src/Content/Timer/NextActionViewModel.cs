/*
 * Presents a modal choice of the next timer action and routes the confirmed choice to either the
 * start-timer screen or the end-of-day screen. On initialization the navigation data sets the
 * title, whether the message shows and whether back navigation is allowed. The timer manager
 * decides which of travel, work and break are offered, and ending the day is always offered.
 * Choosing an item updates IsValid, and confirming navigates onward. When that screen returns, one
 * of the two ReactivateAsync overloads either hands a ScreenResult back or runs the supplied
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NorbeVio.Core.ViewModels;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Interfaces;
using System.Windows.Input;
using NorbeVio.Controls;
using Plugin.Geolocator.Abstractions;
using NorbeVio.Content.Shared;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Resource;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.Timer
{
    [ModalAttribute(true)]
    public class NextActionViewModel : NavigationContentViewModel<NextActionViewModel.NavigationData>,
        IAcceptsResult<StartTimerViewModel.ScreenResult>, IAcceptsResult<StartEndDayViewModel.ScreenResult>
    {
        private readonly ITimerManager _timerManager;
        private NextActionButtonModel _selectedNextAction;

        public bool MessageIsVisible { get; set; }
        public string Message => SharedStrings.StatNewTimer_Message;

        public List<NextActionButtonModel> NextActionsList { get; private set; }

        public NextActionButtonModel SelectedNextAction
        {
            get => _selectedNextAction;
            set
            {
                // IsValid is recomputed only when SetField returns true, so clearing the selection
                // to null makes the screen invalid again.
                if (SetField(ref _selectedNextAction, value))
                {
                    IsValid = _selectedNextAction != null;
                    OnPropertyChanged(nameof(IsValid));
                }
            }
        }

        public ICommand ConfirmCommand { get; }

        public NextActionViewModel(MenuController menuController, ITimerManager timerManager) : base(menuController)
        {
            _timerManager = timerManager;
            // Back navigation starts disabled, and OnInitializeAsync re-enables it only outside
            // start-new-timer mode.
            NavigationBarVM.CanGoBack = false;
            NavigationBarVM.ShowTimerButton = false;
            NavigationBarVM.ShowPageMenuButton = false;
            ConfirmCommand = new CustomCommand(async () => await ExecuteConfirmCommand());
        }

        protected override Task OnInitializeAsync()
        {
            NavigationBarVM.Title = Context.StartNewTimerMode ? SharedStrings.StartNewTimer_Title : SharedStrings.NextAction_Title;
            NavigationBarVM.ForceHideHamburger = true;
            MessageIsVisible = Context.StartNewTimerMode;
            OnPropertyChanged(nameof(MessageIsVisible));
            IsValid = false;
            if (!Context.StartNewTimerMode)
            {
                NavigationBarVM.CanGoBack = true;
            }
            InitializeRadioButtons();
            return Task.FromResult(false);
        }

        /// <summary>
        /// Rebuilds the list in the order travel, work, break, end day. The first three each depend
        /// on a timer manager check, while end day is always added, so the list is never empty. For
        /// example, if only work can start, the list is work then end day.
        /// </summary>
        protected void InitializeRadioButtons()
        {
            NextActionsList = new List<NextActionButtonModel>();
            if (_timerManager.CanStartTravel())
            {
                NextActionsList.Add(new NextActionButtonModel(SharedStrings.Timers_TravelTime, NextAction.Travel) { Icon = Graphics.Forms.CarSedan });
            }
            if (_timerManager.CanStartWork())
            {
                NextActionsList.Add(new NextActionButtonModel(SharedStrings.Timers_WorkTime, NextAction.Work) { Icon = Graphics.Forms.Stopwatch });
            }
            if (_timerManager.CanStartBreak())
            {
                NextActionsList.Add(new NextActionButtonModel(SharedStrings.Timers_BreakTime, NextAction.Break) { Icon = Graphics.Forms.Cup });
            }
            NextActionsList.Add(new NextActionButtonModel(SharedStrings.Timers_EndDayTime, NextAction.EndDay) { Icon = Graphics.Forms.MoonHalf });
            OnPropertyChanged(nameof(NextActionsList));
        }

        public async Task ExecuteConfirmCommand()
        {   
            // End day bypasses the timer screen and opens the end-of-day screen with both flags
            // false.
            if (SelectedNextAction.Tag == NextAction.EndDay)
            {
                StartEndDayViewModel.NavigationData endDayData = StartEndDayViewModel.NavigationData.EndDay(false, false);
                await Navigation.NavigateToAsync<StartEndDayViewModel, StartEndDayViewModel.NavigationData>(endDayData);
            }
            else
            {
                StartTimerViewModel.NavigationData data;
                // A screen opened for an order passes the order id along with the chosen action,
                // and otherwise only the action is passed.
                if (Context.OrderId.HasValue)
                {
                    data = StartTimerViewModel.NavigationData.CreateForOrder(Context.OrderId.Value, SelectedNextAction.Tag, true);
                }
                else
                {
                    data = StartTimerViewModel.NavigationData.CreateForNextAction(SelectedNextAction.Tag);
                }

                await Navigation.NavigateToAsync<StartTimerViewModel, StartTimerViewModel.NavigationData>(data);
            }
        }

        /// <summary>
        /// The start-timer result is not inspected. Outside start-new-timer mode this screen
        /// closes, reporting finalize true and full sync false. In start-new-timer mode it stays
        /// open and only runs the callback, if one was given.
        /// </summary>
        public async Task ReactivateAsync(StartTimerViewModel.ScreenResult result)
        {
            if (!Context.StartNewTimerMode)
            {
                await Navigation.NavigateBackAsync<ScreenResult>(new ScreenResult(true, false));
            }
            else if (Context.Callback != null)
            {
                await Context.Callback.Invoke();
            }
        }
        
        /// <summary>
        /// Only DayEnded true closes this screen, with both flags true. A null result or an unended
        /// day leaves the choice open.
        /// </summary>
        public async Task ReactivateAsync(StartEndDayViewModel.ScreenResult result)
        {
            if (result?.DayEnded == true)
            {
                await Navigation.NavigateBackAsync<ScreenResult>(new ScreenResult(true, true));
            }
        }

        /// <summary>
        /// OrderId stays null unless the order constructor is used, and that choice selects the
        /// branch taken in ExecuteConfirmCommand.
        /// </summary>
        public class NavigationData
        {
            public bool StartNewTimerMode { get; }
            public int? OrderId { get; }
            public Func<Task> Callback { get; }

            public NavigationData(bool startNewTimerMode, Func<Task> callBack)
            {
                StartNewTimerMode = startNewTimerMode;
                Callback = callBack;
            }

            public NavigationData(int orderId, bool startNewTimerMode, Func<Task> callBack) : this(startNewTimerMode, callBack)
            {
                OrderId = orderId;
            }
        }

        public class ScreenResult
        {
            public bool RequestsProcessFinalize { get; }
            public bool ForceFullSync { get; }
            public ScreenResult(bool requestsProcessFinalize, bool forceFullSync)
            {
                this.RequestsProcessFinalize = requestsProcessFinalize;
                this.ForceFullSync = forceFullSync;
            }
        }
    }
}
