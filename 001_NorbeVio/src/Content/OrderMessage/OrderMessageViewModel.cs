/*
 * Lets a user edit the message an order sends to the office and read the message the office sent
 * back. Initialization loads the order named by the navigation data and copies both texts into
 * bindable properties, turning carriage returns into line feeds for editing. Saving reverses that
 * conversion, writes the order back, marks it changed and navigates back; cancelling only
 * navigates back. Whether the outgoing message can be edited depends on the order manager
 * reporting the order as not free.
 */
using System;
using System.Windows.Input;
using NorbeVio.Bll.Constants;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Controls.Form;
using NorbeVio.Core.Enums;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models;

namespace NorbeVio.Content.OrderMessage
{
    public class OrderMessageViewModel : ContentViewModel<OrderMessageViewModel.NavigationData>
    {
        private readonly IOrderManager _orderManager;

        private Ordre _order;
        private string _messageToOffice;
        private string _messageFromOffice;

        public ICommand OkCommand => new CustomCommand(async () =>
        {
            await SaveMessage();
        });

        public ICommand CancelCommand => new CustomCommand(async () =>
        {
            await CancelAsync();
        });

        /// <summary>
        /// False until both the manager and the navigation context exist, so the view can bind
        /// before initialization without failing.
        /// </summary>
        public bool IsMessageToOfficeEnabled => _orderManager != null && Context != null && !_orderManager.IsOrderFree(Context.OrderId);

        public string MessageToOffice
        {
            get => _messageToOffice;
            set => SetField(ref _messageToOffice, value);
        }

        public string MessageFromOffice
        {
            get => _messageFromOffice;
            set => SetField(ref _messageFromOffice, value);
        }

        public IDictionarySupport DictionarySupport
        {
            get
            {
                return new DictionarySupport(Navigation);
            }
        }

        public OrderMessageViewModel(IOrderManager orderManager)
        {
            _orderManager = orderManager;
        }

        protected override System.Threading.Tasks.Task OnInitializeAsync()
        {
            _order = _orderManager.GetOrder(Context.OrderId);
            // The context is set only by now, so the binding must be told to re-read the enabled
            // state.
            OnPropertyChanged(nameof(IsMessageToOfficeEnabled));
            MessageToOffice = _order.DeltMelding.ConvertCarriageReturnToLineFeed();
            MessageFromOffice = _order.Melding;
            return System.Threading.Tasks.Task.FromResult(false);
        }

        private async System.Threading.Tasks.Task SaveMessage()
        {
            // Line feeds go back to carriage returns, mirroring the conversion made on load.
            _order.DeltMelding = MessageToOffice.ConvertLineFeedToCarriageReturn();
            _orderManager.Update(_order);
            _orderManager.MarkOrderAsChanged(_order.IdOrdre);
            await Navigation.NavigateBackAsync();
        }

        private async System.Threading.Tasks.Task CancelAsync()
        {
            await Navigation.NavigateBackAsync();
        }

        public class NavigationData
        {
            public int OrderId { get; private set; }

            public NavigationData(int orderId)
            {
                OrderId = orderId;
            }
        }
    }
}
