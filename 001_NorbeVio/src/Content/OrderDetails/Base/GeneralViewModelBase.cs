/*
 * Base for order-detail edit screens that wrap a shared general form view model and expose submit
 * and cancel commands. The child form's change callback copies its IsValid onto this view model.
 * The IsValidChanged event then refreshes the submit command's can-execute state, so Submit is
 * enabled only while the form is valid. Cancel navigates back without saving, and Submit calls the
 * subclass's SaveAsync. Navigation data carries the order id plus an optional quote, contract,
 * installation and order.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models;
using NorbeVio.Services.EventNotification;
using Newtonsoft.Json;

namespace NorbeVio.Content.OrderDetails.Base
{
    public abstract class GeneralViewModelBase : ContentViewModel<GeneralViewModelBase.NavigationData>
    {
        [JsonIgnore]
        protected readonly IEventNotificationService EventNotificationService;

        public GeneralViewModelBase(IEventNotificationService eventNotificationService,
            GeneralUserControlViewModel childViewModel)
        {
            EventNotificationService = eventNotificationService;
            GeneralUserControl = childViewModel;
            GeneralUserControl = childViewModel;

            GeneralUserControl.SubscribeValidityChange(() =>
            {
                IsValid = GeneralUserControl.IsValid;
            });

            CancelCommand = new CustomCommand(async () => {
                await Navigation.NavigateBackAsync();
            });

            SubmitCommand = new CustomCommand(async () =>
            {
                await SaveAsync();
            }, () => IsValid);

            // Without this refresh, bound buttons would keep the can-execute state they first
            // read.
            IsValidChanged += (sender, args) =>
            {
                SubmitCommand.RaiseCanExecuteChanged();
            };
        }

        public GeneralUserControlViewModel GeneralUserControl { get; }

        public ICommand SubmitCommand { get; }

        public ICommand CancelCommand { get; }

        protected abstract Task SaveAsync();

        public class NavigationData
        {
            public int OrderId { get; }

            public int QuoteId { get; set; }

            public ContractModel Contract { get; set; }

            public InstallationModel Installation { get; set; }

            public NavigationData(int orderId)
            {
                OrderId = orderId;
            }

            public Ordre Order { get; set; }

            public NavigationData()
            {
            }
        }
    }
}
