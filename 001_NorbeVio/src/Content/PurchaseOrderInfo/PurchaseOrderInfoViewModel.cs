using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Constants;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Resource;
using NorbeVio.Resource.LocalizedStrings;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.PurchaseOrderInfo
{
    /// <summary>
    /// Read-only summary of one supplier purchase order. All fields are filled once in
    /// OnInitializeAsync from Context.OrderId; nothing here writes back to the order.
    /// </summary>
    public class PurchaseOrderInfoViewModel : ContentViewModel<PurchaseOrderInfoViewModel.NavigationData>
    {
        private readonly IPurchaseOrderManager _purchaseOrderManager;
        private readonly IOrderManager _orderManager;
        private readonly ILagerRepository _storeRepository;
        private readonly ISettingsManager _settingsManager;

        private string _purchaseOrderName;
        private string _destinationIcon;
        private string _destinationText;
        private string _purchaseDateLabel;
        private string _purchaseDate;
        private string _sendingMethodIcon;
        private string _sendingMethodText;
        private bool _isProjectVisible;
        private string _projectText;
        private string _deliveryStatusText;
        private bool _isDeliveryStatusVisible;
        private string _deliveryRecepientText;
        private bool _isDeliveryRecepientVisible;
        private string _deliveryAddressText;
        private bool _isDeliveryAddressVisible;
        private string _labelMarkingText;
        private bool _isLabelMarkingVisible;
        private string _deliveryDate;
        private bool _isDeliveryDateVisible;

        /// <summary>
        /// Command used to navigate back to previous ViewModel.
        /// </summary>
        public ICommand BackCommand { get; set; }

        /// <summary>
        /// Gets or sets the name of the purchase order to be displayed.
        /// </summary>
        public string PurchaseOrderName
        {
            get => _purchaseOrderName;
            set => SetField(ref _purchaseOrderName, value);
        }

        /// <summary>
        /// Gets or sets the icon of the purchase destination to be displayed.
        /// </summary>
        public string DestinationIcon
        {
            get => _destinationIcon;
            set => SetField(ref _destinationIcon, value);
        }

        /// <summary>
        /// Gets or sets the name of the destination to be displayed.
        /// </summary>
        public string DestinationText
        {
            get => _destinationText;
            set => SetField(ref _destinationText, value);
        }

        /// <summary>
        /// Gets or sets the label of the purchase date to be displayed.
        /// </summary>
        public string PurchaseDateLabel
        {
            get => _purchaseDateLabel;
            set => SetField(ref _purchaseDateLabel, value);
        }

        /// <summary>
        /// Gets or sets the purchase date to be displayed.
        /// </summary>
        public string PurchaseDate
        {
            get => _purchaseDate;
            set => SetField(ref _purchaseDate, value);
        }

        /// <summary>
        /// Gets or sets the icon of the sending method to be displayed.
        /// </summary>
        public string SendingMethodIcon
        {
            get => _sendingMethodIcon;
            set => SetField(ref _sendingMethodIcon, value);
        }

        /// <summary>
        /// Gets or sets the label of the sending method to be displayed.
        /// </summary>
        public string SendingMethodText
        {
            get => _sendingMethodText;
            set => SetField(ref _sendingMethodText, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the projecte field should be visible.
        /// </summary>
        public bool IsProjectVisible
        {
            get => _isProjectVisible;
            set => SetField(ref _isProjectVisible, value);
        }

        /// <summary>
        /// Gets or sets the Project name to be displayed.
        /// </summary>
        public string ProjectText
        {
            get => _projectText;
            set => SetField(ref _projectText, value);
        }

        /// <summary>
        /// Gets or sets the delivery status text to be displayed.
        /// </summary>
        public string DeliveryStatusText
        {
            get => _deliveryStatusText;
            set => SetField(ref _deliveryStatusText, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the delivery status field should be visible.
        /// </summary>
        public bool IsDeliveryStatusVisible
        {
            get => _isDeliveryStatusVisible;
            set => SetField(ref _isDeliveryStatusVisible, value);
        }

        /// <summary>
        /// Gets or sets delivery recepient text to be displayed.
        /// </summary>
        public string DeliveryRecepientText
        {
            get => _deliveryRecepientText;
            set => SetField(ref _deliveryRecepientText, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the 'delivery recepient' field should be visible.
        /// </summary>
        public bool IsDeliveryRecepientVisible
        {
            get => _isDeliveryRecepientVisible;
            set => SetField(ref _isDeliveryRecepientVisible, value);
        }

        /// <summary>
        /// Gets or sets the delivery address text to be displayed.
        /// </summary>
        public string DeliveryAddressText
        {
            get => _deliveryAddressText;
            set => SetField(ref _deliveryAddressText, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the 'delivery adress' field should be visible.
        /// </summary>
        public bool IsDeliveryAddressVisible
        {
            get => _isDeliveryAddressVisible;
            set => SetField(ref _isDeliveryAddressVisible, value);
        }

        /// <summary>
        /// Gets or sets label marking text to be displayed.
        /// </summary>
        public string LabelMarkingText
        {
            get => _labelMarkingText;
            set => SetField(ref _labelMarkingText, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the 'label marking' field should be visible.
        /// </summary>
        public bool IsLabelMarkingVisible
        {
            get => _isLabelMarkingVisible;
            set => SetField(ref _isLabelMarkingVisible, value);
        }

        /// <summary>
        /// Gets or sets delivery date text to be displayed.
        /// </summary>
        public string DeliveryDate
        {
            get => _deliveryDate;
            set => SetField(ref _deliveryDate, value);
        }

        /// <summary>
        /// Gets or set a value indicating whether the 'delivery date' field should be visible.
        /// </summary>
        public bool IsDeliveryDateVisible
        {
            get => _isDeliveryDateVisible;
            set => SetField(ref _isDeliveryDateVisible, value);
        }

        public PurchaseOrderInfoViewModel(IPurchaseOrderManager purchaseOrderManager, IOrderManager orderManager, ILagerRepository storeRepository, ISettingsManager settingsManager)
        {
            _purchaseOrderManager = purchaseOrderManager;
            _orderManager = orderManager;
            _storeRepository = storeRepository;
            _settingsManager = settingsManager;

            BackCommand = new CustomCommand(async () =>
            {
                await Navigation.NavigateBackAsync();
            });
        }

        protected override Task OnInitializeAsync()
        {
            // Context.OrderId is the purchase order's key, passed in through NavigationData. It is
            // not the customer order id that InitializeDestination later reads from
            // purchaseOrder.OrderId.
            var purchaseOrder = _purchaseOrderManager.GetPurchaseOrder(Context.OrderId);

            // Each step sets its own properties. InitializeProject also reads ProjectText after
            // setting it, so the whole sequence is meant to run once on a fresh instance.
            InitializePurchaseOrderName(purchaseOrder);
            InitializeDestination(purchaseOrder);
            InitializePurchaseDate(purchaseOrder);
            InitializeSendingMethod(purchaseOrder);
            InitializeProject(purchaseOrder);
            InitializeDeliveryStatus(purchaseOrder);
            InitializeDeliveryRecepient(purchaseOrder);
            InitializeLabelMarking(purchaseOrder);
            InitializeDeliveryDate(purchaseOrder);

            // Every step runs synchronously, so a completed task is returned. The false value
            // carries no meaning beyond completing the task.
            return Task.FromResult(false);
        }

        /// <summary>
        /// Shared rule for the sent-only fields: delivery date, label marking, address, project and
        /// delivery status stay hidden while the order is NotSent.
        /// </summary>
        private bool IsPurchaseSent(PurchaseOrderModel purchaseOrder)
        {
            return purchaseOrder.Sent != PurchaseOrderSentState.NotSent;
        }

        private void InitializeDeliveryDate(PurchaseOrderModel purchaseOrder)
        {
            // The text is always filled, even for unsent orders. IsDeliveryDateVisible alone
            // decides whether it shows.
            DeliveryDate = purchaseOrder.LevDato.ToShortDateString();
            IsDeliveryDateVisible = IsPurchaseSent(purchaseOrder);
        }

        private void InitializeLabelMarking(PurchaseOrderModel purchaseOrder)
        {
            // Hidden when the marking is null or empty, so an empty label row never appears.
            IsLabelMarkingVisible = IsPurchaseSent(purchaseOrder) && !string.IsNullOrEmpty(purchaseOrder.LevMerkes);
            LabelMarkingText = purchaseOrder.LevMerkes;
        }

        private void InitializeDeliveryRecepient(PurchaseOrderModel purchaseOrder)
        {
            // Only the two address lines and postal code and place are passed; the other slots are
            // null. If all four are empty, the visibility check below hides the field, assuming
            // FormatAddress then returns an empty string.
            DeliveryAddressText = TextFormatters.FormatAddress(null, purchaseOrder.LevAdr1, null, purchaseOrder.LevAdr2, null, purchaseOrder.LevPostNr, purchaseOrder.LevPostSted, (string)null);
            // The check reads the property just set, so the assignment above must stay first.
            IsDeliveryAddressVisible = IsPurchaseSent(purchaseOrder) && !string.IsNullOrEmpty(DeliveryAddressText);
        }

        private void InitializeDeliveryStatus(PurchaseOrderModel purchaseOrder)
        {
            // Any value other than Ja is shown as partially received.
            DeliveryStatusText = purchaseOrder.AlleMottatt == MottattInfo.Mottatt
                ? SharedStrings.PurchaseOrderInfo_DeliveryStatusReceived
                : SharedStrings.PurchaseOrderInfo_DeliveryStatusPartially;
            // Only a fully received, sent order shows the status, so the "partially" text assigned
            // above is never displayed.
            IsDeliveryStatusVisible = purchaseOrder.AlleMottatt == MottattInfo.Mottatt && IsPurchaseSent(purchaseOrder);
        }

        private void InitializeProject(PurchaseOrderModel purchaseOrder)
        {
            // No lookup is made without a project key. ProjectText then keeps whatever it held
            // before, null on a fresh instance, which keeps the field hidden.
            if (!string.IsNullOrEmpty(purchaseOrder.GrossistProsjekt))
            {
                // The lookup uses both the project key and the wholesaler, so the same project key
                // under another wholesaler finds nothing.
                var wholesalerProject = _purchaseOrderManager.GetWholesalerProject(purchaseOrder.GrossistProsjekt, purchaseOrder.LevGrossist);

                if (wholesalerProject != null)
                {
                    // Example: wholesaler id "12" and name "Main" give "12 - Main". With no id,
                    // only the name is shown.
                    ProjectText = !string.IsNullOrEmpty(wholesalerProject.WholesalerId)
                        ? $"{wholesalerProject.WholesalerId} - {wholesalerProject.Name}"
                        : wholesalerProject.Name;
                }
            }
            // This reads ProjectText after the lookup, so it must stay below the block above. A
            // project that is not found hides the field.
            IsProjectVisible = IsPurchaseSent(purchaseOrder) && !string.IsNullOrEmpty(ProjectText);
        }

        private void InitializeSendingMethod(PurchaseOrderModel purchaseOrder)
        {
            var wholesaler = purchaseOrder.LevGrossist;

            // Every method except OfficeSync is prefixed with the wholesaler, for example
            // "<wholesaler> <email text>". OfficeSync shows only its own text.
            switch (purchaseOrder.SendMethod)
            {
                case SendMethodType.OfficeViaSync:
                    SendingMethodText = SharedStrings.PurchaseOrderInfo_SendMethodOfficeSync;
                    SendingMethodIcon = Graphics.Forms.Internal;
                    break;
                case SendMethodType.FaxPrintout:
                    SendingMethodText = $"{wholesaler} {SharedStrings.PurchaseOrderInfo_SendMethodFaxPrintout}";
                    SendingMethodIcon = Graphics.Menu.Printer;
                    break;
                case SendMethodType.Email:
                    SendingMethodText = $"{wholesaler} {SharedStrings.PurchaseOrderInfo_SendMethodEmail}";
                    SendingMethodIcon = Graphics.Menu.Mail;
                    break;
                case SendMethodType.Ftp:
                    SendingMethodText = $"{wholesaler} {SharedStrings.PurchaseOrderInfo_SendMethodFtp}";
                    SendingMethodIcon = Graphics.Forms.Upload;
                    break;
                // Unknown methods show the bare wholesaler with the upload icon, the same icon as
                // Ftp.
                default:
                    SendingMethodText = wholesaler;
                    SendingMethodIcon = Graphics.Forms.Upload;
                    break;
            }
        }

        private void InitializePurchaseDate(PurchaseOrderModel purchaseOrder)
        {
            // The same BestilltDato is shown under either label, so for a sent order it is
            // labelled as the send date.
            PurchaseDateLabel = IsPurchaseSent(purchaseOrder)
                ? SharedStrings.PurchaseOrderInfo_DateSent
                : SharedStrings.PurchaseOrderInfo_DateCreated;
            PurchaseDate = purchaseOrder.BestilltDato.ToShortDateString();
        }

        private void InitializeDestination(PurchaseOrderModel purchaseOrder)
        {
            // OrderId 0 means the order goes to the user's own van store, looked up by the LagerNr
            // in settings.
            if (purchaseOrder.OrderId == 0)
            {
                DestinationIcon = Graphics.Forms.Van;
                var ownStoreId = _settingsManager.GetSettings().LagerNr;
                // If no store matches, storeName is null and the text becomes the store label
                // followed by a trailing space.
                var storeName = _storeRepository.FirstOrDefault(lager => lager.LagerNr == ownStoreId)?.LagerNavn;
                DestinationText = $"{SharedStrings.MaterialList_Store} {storeName}";
            }
            else if (purchaseOrder.OrderId == SharedConstants.DepartmentStoreId)
            {
                DestinationIcon = Graphics.ListItem.MainStore;
                DestinationText = SharedStrings.DeliveryNoteWizardDetails_DepartmentStore;
            }
            else
            {
                DestinationIcon = Graphics.Forms.Order;
                // The dereference below assumes GetOrderModel finds an order for every other
                // non-zero id. A missing order ends initialization here.
                var orderModel = _orderManager.GetOrderModel(purchaseOrder.OrderId);
                DestinationText = $"{SharedStrings.Common_Order} {TextFormatters.OrderCustomerFormatting(orderModel.OrderNumber, orderModel.Id, orderModel.CustomerName)}";
            }
        }

        private void InitializePurchaseOrderName(PurchaseOrderModel purchaseOrder)
        {
            // UnikID is always shown; the name is added as "UnikID - Name" only when present.
            PurchaseOrderName = string.IsNullOrEmpty(purchaseOrder.Name) ? purchaseOrder.UnikID : $"{purchaseOrder.UnikID} - {purchaseOrder.Name}";
        }

        /// <summary>
        /// Navigation parameter. OrderId holds the purchase order id passed to GetPurchaseOrder.
        /// </summary>
        public class NavigationData
        {
            public NavigationData(int orderId)
            {
                OrderId = orderId;
            }

            public int OrderId { get; set; }
        }
    }
}
