/*
 * Lets the user pick the actual start date for an order from a short list of choices and then
 * records it. OnInitializeAsync looks up the order by the navigation context's id, builds the
 * list, pre-checks one entry, and subscribes to each item's ItemChecked event so that checking one
 * item unchecks the others. The OK command takes the first checked item's date, saves it through
 * the order manager, and then awaits the caller-supplied ConfirmAction. Context is dereferenced
 * both in initialization and in the OK handler, so it has to be set before either runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.FinishOrder;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;

namespace NorbeVio.Content.SetRealStartDate
{
    public class SetRealStartDateViewModel : ContentViewModel<SetRealStartDateViewModel.NavigationData>
    {
        public class ScreenResult
        {
        }

        /// <summary>
        /// Carries the order id to look up and the callback the screen awaits once the date has
        /// been saved.
        /// </summary>
        public class NavigationData
        {
            public int OrderId { get; }
            public Func<Task> ConfirmAction { get; }

            public NavigationData(int orderId, Func<Task> confirmAction)
            {
                OrderId = orderId;
                ConfirmAction = confirmAction;
            }
        }

        /// <summary>
        /// JsonIgnore keeps the injected services out of any Json.NET serialization of this view
        /// model.
        /// </summary>
        [JsonIgnore] private readonly IOrderManager _orderManager;
        [JsonIgnore] private readonly ISyncHelper _syncHelper;
        [JsonIgnore] private readonly IDialogService _dialogService;
        [JsonIgnore] private readonly ISettingsManager _settingsManager;
        public ICommand OKCommand { get; set; }

        private List<DateTimeViewModel> _dateItems;

        public List<DateTimeViewModel> DateItems
        {
            get => _dateItems;
            set => SetField(ref _dateItems, value);
        }

        public SetRealStartDateViewModel(IOrderManager orderManager, ISyncHelper syncHelper,
            IDialogService dialogService, ISettingsManager settingsManager)
        {
            _orderManager = orderManager;
            _syncHelper = syncHelper;
            _dialogService = dialogService;
            _settingsManager = settingsManager;
            OKCommand = new CustomCommand(OkCommandHandler);
        }

        private async Task OkCommandHandler()
        {
            IsBusy = true;
            // First throws InvalidOperationException if no item is checked.
            var dateSelected = DateItems.First(model => model.Checked).Date;
            await _orderManager.SetRealStartDateForOrderAsync(Context.OrderId, true, dateSelected,
                _syncHelper, _dialogService);
            IsBusy = false;
            await Context.ConfirmAction();
        }

        protected override Task OnInitializeAsync()
        {
            var dates = new List<DateTimeViewModel>();
            var order = _orderManager.GetOrderModel(Context.OrderId);
            var now = new DateTimeViewModel(SharedStrings.FinishOrder_Now, DateTime.Now);
            dates.Add(now);
            // Now is the default unless the planned date replaces it below.
            DateTimeViewModel defaultSelected = now;
            if (order.StartDate != null)
            {
                var planned = new DateTimeViewModel(SharedStrings.FinishOrder_Planned, order.StartDate.Value);
                dates.Add(planned);
                // The planned date is preselected only when the order has a start date and the
                // auto-sync settings lack the InnskrevetStartDato flag; otherwise Now stays
                // checked.
                if (!_settingsManager.GetSettings().AutoSyncInnstillinger.HasFlag(Dal.Enums
                    .AutoSyncInnstillinger.InnskrevetStartDato))
                {
                    defaultSelected = planned;
                }
            }

            // Checked is set before the ItemChecked handlers are attached below, so this
            // preselection cannot call ResetSelection.
            defaultSelected.Checked = true;

            // The Other entry starts at the order's start date when that is in the future, else at
            // the current time; for example, a start date of tomorrow seeds it with tomorrow, and
            // one from last week seeds it with now.
            var other = new DateTimeViewModel(SharedStrings.FinishOrder_Other,
                order.StartDate != null && order.StartDate > DateTime.Now
                    ? order.StartDate.Value
                    : DateTime.Now, true);
            dates.Add(other);

            foreach (var dateTimeViewModel in dates)
            {
                dateTimeViewModel.ItemChecked += OnFinishDateViewModelChecked;
            }

            DateItems = dates;

            return Task.FromResult(false);
        }

        /// <summary>
        /// The sender is the item that was just checked; it is kept while every other item is
        /// cleared.
        /// </summary>
        private void OnFinishDateViewModelChecked(object sender, EventArgs e)
        {
            ResetSelection((DateTimeViewModel) sender);
        }

        /// <summary>
        /// With the default null, no item is skipped and every item is unchecked.
        /// </summary>
        private void ResetSelection(DateTimeViewModel ignoredTime = null)
        {
            foreach (var finishDateItem in DateItems.Where(model => model != ignoredTime))
            {
                finishDateItem.Checked = false;
            }
        }
    }
}
