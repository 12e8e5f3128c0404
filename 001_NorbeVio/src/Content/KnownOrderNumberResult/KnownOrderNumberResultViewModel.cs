/*
 * Shows the result of checking a known order number and offers one action based on it.
 * OnInitializeAsync reads the verification data and order number passed as navigation context,
 * fills the display properties, and decides whether the action button shows and what it says. The
 * button runs UseOrCreateOrder, which relies on state that initialization leaves behind
 * (IsOrderFound, _orderId and _orderNumber), so initialization must complete first. A found order
 * that is not fully invoiced can be opened through the sync screen. A missing order can start the
 * new-order wizard only when the settings flag allows it.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.MainMenu;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Sync;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Sync.Enums;
using NorbeVio.Wizards.OrderWizard;

namespace NorbeVio.Content.KnownOrderNumberResult
{
    public class KnownOrderNumberResultViewModel : NavigationContentViewModel<KnownOrderNumberResultViewModel.NavigationData>
    {
        /// <summary>
        /// Copied from the context during initialization and used both in OrderTitle and as the
        /// wizard's BackofficeId.
        /// </summary>
        private string _orderNumber;
        private readonly ISettingsManager _settingsManager;

        private readonly ISharedPreferences _sharedPreferences;

        private readonly IOrderWizardLauncher _orderWizardLauncher;
        /// <summary>
        /// Set only when verification succeeds and otherwise stays 0; the command uses it only on
        /// the found path.
        /// </summary>
        private int _orderId;

        /// <summary>
        /// True only after a successful verification, and stays true for a fully invoiced order.
        /// UseOrCreateOrder checks it first to choose between opening and creating.
        /// </summary>
        public bool IsOrderFound
        {
            get => _isOrderFound;
            set => SetField(ref _isOrderFound, value);
        }

        public string ErrorText
        {
            get => _errorText;
            set => SetField(ref _errorText, value);
        }

        public string ActionButtonText
        {
            get => _actionButtonText;
            set => SetField(ref _actionButtonText, value);
        }

        public bool IsActionButtonVisible
        {
            get => _isActionButtonVisible;
            set => SetField(ref _isActionButtonVisible, value);
        }

        public ICommand ActionButtonCommand { get; }

        public string OrderTitle
        {
            get => _orderTitle;
            set => SetField(ref _orderTitle, value);
        }

        public string Workplace
        {
            get => _workplace;
            set => SetField(ref _workplace, value);
        }

        public string Description
        {
            get => _description;
            set => SetField(ref _description, value);
        }

        public string InvoiceStatus
        {
            get => _invoiceStatus;
            set => SetField(ref _invoiceStatus, value);
        }

        public string MainParticipant
        {
            get => _mainParticipant;
            set => SetField(ref _mainParticipant, value);
        }

        public string StartDate
        {
            get => _startDate;
            set => SetField(ref _startDate, value);
        }

        public string FinishDate
        {
            get => _finishDate;
            set => SetField(ref _finishDate, value);
        }

        private bool _isOrderFound;

        private string _errorText;
        /// <summary>
        /// Starts empty while the other text fields start null. It stays empty when no branch sets
        /// it: a fully invoiced order, or a missing order without permission.
        /// </summary>
        private string _actionButtonText = string.Empty;
        private bool _isActionButtonVisible;

        private string _orderTitle;

        private string _workplace;

        private string _description;

        private string _invoiceStatus;

        private string _mainParticipant;

        private string _startDate;

        private string _finishDate;


        public KnownOrderNumberResultViewModel(
            MenuController menuController,
            ISettingsManager settingsManager,
            ISharedPreferences sharedPreferences,
            IOrderWizardLauncher orderWizardLauncher)
            : base(menuController)
        {
            _settingsManager = settingsManager;
            _sharedPreferences = sharedPreferences;
            _orderWizardLauncher = orderWizardLauncher;

            // What the command does depends on the state set in OnInitializeAsync, not on its
            // state at construction.
            ActionButtonCommand = new CustomCommand(UseOrCreateOrder);
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            Title = SharedStrings.KnownOrderNumberResult_Title;

            _orderNumber = Context.OrderNumber;

            var verificationData = Context.VerificationData;

            // Any result other than Success takes the not-found path.
            if (verificationData.Result == VerificationResult.Success)
            {
                _orderId = verificationData.OrderId;

                IsOrderFound = true;

                // For example, order number "4711" and customer name "Customer A" give "4711 -
                // Customer A".
                OrderTitle = $"{_orderNumber} - {verificationData.CustomerName}";

                Workplace = verificationData.Workplace;

                StartDate = verificationData.StartDate;
                FinishDate = verificationData.FinishDate;

                Description = verificationData.Description;

                MainParticipant = verificationData.MainParticipant;

                // A status outside these three cases leaves InvoiceStatus unset, so it stays null.
                switch (verificationData.InvoiceStatus)
                {
                    case NorbeVio.Bll.Enums.InvoiceStatus.FullyInvoiced:
                        InvoiceStatus = SharedStrings.KnownOrderNumberResult_FullyInvoiced;
                        break;
                    case NorbeVio.Bll.Enums.InvoiceStatus.NotInvoiced:
                        InvoiceStatus = SharedStrings.KnownOrderNumberResult_NotInvoiced;
                        break;
                    case NorbeVio.Bll.Enums.InvoiceStatus.PartiallyInvoiced:
                        InvoiceStatus = SharedStrings.KnownOrderNumberResult_PartiallyInvoiced;
                        break;
                }

                // Returns before the button text and visibility are set, so a fully invoiced order
                // shows only the error and no action.
                if (verificationData.InvoiceStatus == NorbeVio.Bll.Enums.InvoiceStatus.FullyInvoiced)
                {
                    ErrorText = SharedStrings.KnownOrderNumberResult_OrderIsNotAvailable;

                    return;
                }

                ActionButtonText = SharedStrings.KnownOrderNumberResult_UseThisOrder;

                IsActionButtonVisible = true;
            }
            else
            {
                // The same flag is checked again in UseOrCreateOrder, so the command acts only
                // when the flag still allows creation.
                if (_settingsManager.GetSettings().RettigheterFlags.AllowNewOrderWithKnownIDUndefined)
                {
                    ErrorText = SharedStrings.KnownOrderNumberResult_OrderNotFoundWarning;
                    ActionButtonText = SharedStrings.KnownOrderNumberResult_CreateNewOrder;
                    IsActionButtonVisible = true;
                }
                else
                {
                    ErrorText = SharedStrings.KnownOrderNumberResult_OrderNotFoundError;
                }
            }
        }

        /// <summary>
        /// On a found order, it stores the id and opens the sync screen. On a missing order with
        /// permission, it starts the new-order wizard. Otherwise it does nothing.
        /// </summary>
        private async Task UseOrCreateOrder()
        {
            if (IsOrderFound)
            {
                // Both preference entries receive the same id and are written before navigation,
                // so they are already updated when the sync screen starts.
                _sharedPreferences.LastUsedOrderIdWithKnownNumber = _orderId;
                _sharedPreferences.OrderListLastUsedOrderId = _orderId;

                // Opens the sync screen as the navigation root with UpdateAndOpenOrder and the
                // chosen order id; the other two arguments are an empty string and 0.
                await Navigation.NavigateToRootAsync<SyncViewModel, SyncViewModel.SyncParameters>(new SyncViewModel.SyncParameters(SyncType.UpdateAndOpenOrder, "", _orderId, 0));
            }
            else if (_settingsManager.GetSettings().RettigheterFlags.AllowNewOrderWithKnownIDUndefined)
            {
                // The entered order number becomes the new order's BackofficeId, and this view
                // model is passed to the launcher as the caller.
                await _orderWizardLauncher.RunWizardNewOrderFlow(new OrderWizardLauncherParameters { BackofficeId = _orderNumber }, this);
            }
        }

        /// <summary>
        /// This is the navigation context for this screen. The parameterless constructor leaves
        /// both properties null, but OnInitializeAsync reads VerificationData.Result, so navigation
        /// must use the two-argument form.
        /// </summary>
        public class NavigationData
        {
            public VerificationXmlModel VerificationData { get; }
            public string OrderNumber { get; }

            public NavigationData()
            {
            }

            public NavigationData(VerificationXmlModel verificationData, string orderNumber)
            {
                VerificationData = verificationData;
                OrderNumber = orderNumber;
            }
        }
    }
}
