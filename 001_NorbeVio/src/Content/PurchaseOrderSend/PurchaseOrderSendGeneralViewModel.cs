/*
 * Drives a purchase-order send screen: it works out whether the purchase is for a customer order,
 * the user's own store or the department store, offers the office and each wholesaler connection
 * from _grossistFtpManager as recipients, and fills the reference, project and delivery address
 * fields from that choice. OnInitializeAsync loads the stores and order, builds both pick lists
 * and restores the last choices from shared preferences; assigning SelectedSendToItem runs
 * SelectedSendToItemChanged. Next packs the fields into a PurchaseOrderSendModel and either saves
 * it for the office or hands it to the delivery screen for a wholesaler, and ReactivateAsync takes
 * the address chosen on the address screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Services;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Bll.Converters;
using NorbeVio.Dal.Enums;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Bll.Enums;
using NorbeVio.Content.Sync;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.PurchaseOrderSend
{
    /// <summary>
    /// Implements IAcceptsResult&lt;DeliveryAddress&gt; so the address screen opened by
    /// OpenDeliveryAddress can return its choice through ReactivateAsync into SelectedAddress.
    /// </summary>
    public class PurchaseOrderSendGeneralViewModel : NavigationContentViewModel<PurchaseOrderSendNavParam>, IAcceptsResult<DeliveryAddress>
    {
        #region Fields

        private readonly IStoreManager _storeManager;
        private readonly IWholesalerProjectManager _wholesalerProjectManager;
        private readonly IGrossistFtpManager _grossistFtpManager;
        private readonly IEmployeeManager _employeeManager;
        private readonly IPurchaseOrderSendManager _purchaseOrderSendManager;
        private readonly IOrderManager _orderManager;
        private readonly ISettingsManager _settingsManager;
        private readonly ISharedPreferences _sharedPreferences;

        /// <summary>
        /// Loaded once in OnInitializeAsync and read later by SelectedSendToItemChanged, Next and
        /// PreparePurchaseOrderSendModel; _orderModel stays null unless the destination is a
        /// customer order and that order is found.
        /// </summary>
        private StoreItemModel _userStore;
        private StoreItemModel _departmentStore;
        private OrderModel _orderModel;
        private PurchaseOrderDestination _destination;

        private string _PurchaseOrderDestinationText;
        private string _NextCommandText;
        private string _PurchaseOrderDestinationImage;
        private IEnumerable<PurchaseOrderSendTo> _SendToItems;
        private IEnumerable<PurchaseOrderSendTo> _PinnedSendToItems;
        private PurchaseOrderSendTo _SelectedSendToItem;
        private IEnumerable<PurchaseOrderWholesalerProject> _Projects;
        private PurchaseOrderWholesalerProject _SelectedProject;
        private bool _IsProjectsVisible;
        private bool _IsProjectEditVisible;
        private string _ProjectEdit;
        private bool _IsSendToOfficeSelected;
        private bool _IsReferenceEnabled;
        private string _Reference;
        private string _DeliveryAddress;
        private string _LabelMarking;
        private string _MessageToCarrier;
        private IEnumerable<PurchaseOrderSendingMethodItem> _SendingMethods;
        private PurchaseOrderSendingMethodItem _SelectedSendingMethod;

        private ICommand _CancelCommand;
        private ICommand _NextCommand;
        private ICommand _OpenDeliveryAddressCommand;
        /// <summary>
        /// Becomes true the first time the address screen returns a result and is never reset; from
        /// then on OpenDeliveryAddress hands the current SelectedAddress back to that screen.
        /// </summary>
        private bool _reactivatedFromDeliveryAddressSelector;

        #endregion

        #region Properties and static variables

        /// <summary>
        /// Used both as the office item's Id and as its index in List.Insert, which puts the office
        /// entry first in SendToItems; a value larger than the number of wholesalers would make
        /// that insert throw.
        /// </summary>
        private static readonly int SendToOfficeId = 0;

        //Hvis kunde referanse contentId == 2 (spesialtilfelle), kan referansefeltet manipuleres av brukeren.
        private static readonly int SpecialCustomerReferenceContentId = 2;

        //Hvis kunde referanse contentId er 0 (a spesialtilfelle), kan referansefeltet manipuleres av brukeren hvis det ikke er ordre.
        private static readonly int AnotherSpecialCustomerReferenceContentId = 0;

        //regler for padding
        //hele formatet er var i feltet Varer.KundeRef, der det er maksimalt 10 plasser.
        //Vi skal benytte oss av felter: "Firma nummer og tekstmiks".
        //Det er plass til 5 tegn i den første delen , resten av feltet er 4 + 1.
        //Siden vi skal gjøre padding av orequired  verdier, vi må lage to padder, en til ordre og en til for den andre to typene

        //feltet for ordre består av prefix =1 og ordre nummert som er på 7 plasser i begynnelse eller høyre.
        // dette feltet blir padded right på 7 plasser.
        private static readonly int PaddingPurchasedToOrder = 7;

        //Denne gjelder for butikk og depertement, men kommer etter prefix 1
        //dette feltet blir padded right på 4 plasser.(velger høyre fordi vi fant ingenting om at noen av feltene starter med 0)
        private static readonly int PaddingPurchasedToOwnStore = 4;

        //Prefixer som skal brukes ved sending av ordre
        private static readonly string ReferencePrefixOrderB = "B";
        /// <summary>
        /// B pairs with the fixed-width Order file format and O with the cumulative, UtetFileCsv
        /// and content-id-0 cases; H and L serve both cases, differing only in padding.
        /// </summary>
        private static readonly string ReferencePrefixOrderO = "O";
        private static readonly string ReferencePrefixOwnStore = "H";
        private static readonly string ReferencePrefixDepartmentStore = "L";

        /// <summary>
        /// Empty result handed to the previous screen by NavigateBackAsync after an office send
        /// when no order auto-sync follows.
        /// </summary>
        public class ScreenResult
        {

        }
        #endregion

        #region IAcceptsResult Implementation

        /// <summary>
        /// Chosen delivery address by the user in the address selection screen.
        /// </summary>
        public DeliveryAddress SelectedAddress { get; set; }

        #endregion

        #region Properties

        public string PurchaseOrderDestinationText
        {
            get => _PurchaseOrderDestinationText;
            set => SetField(ref _PurchaseOrderDestinationText, value);
        }

        public string NextCommandText
        {
            get => _NextCommandText;
            set => SetField(ref _NextCommandText, value);
        }

        public string PurchaseOrderDestinationImage
        {
            get => _PurchaseOrderDestinationImage;
            set => SetField(ref _PurchaseOrderDestinationImage, value);
        }

        public IEnumerable<PurchaseOrderSendTo> SendToItems
        {
            get => _SendToItems;
            set => SetField(ref _SendToItems, value);
        }

        public IEnumerable<PurchaseOrderSendTo> PinnedSendToItems
        {
            get => _PinnedSendToItems;
            set => SetField(ref _PinnedSendToItems, value);
        }

        public PurchaseOrderSendTo SelectedSendToItem
        {
            get => _SelectedSendToItem;
            set
            {
                // Null is ignored so a list that clears its selection keeps the last recipient;
                // any non-null value, even the same item again, re-runs SelectedSendToItemChanged
                // and so resets the reference and project fields.
                if (value != null)
                {
                    SetField(ref _SelectedSendToItem, value);
                    SelectedSendToItemChanged(_SelectedSendToItem);
                }
            }
        }

        public IEnumerable<PurchaseOrderWholesalerProject> Projects
        {
            get => _Projects;
            set => SetField(ref _Projects, value);
        }

        public PurchaseOrderWholesalerProject SelectedProject
        {
            get => _SelectedProject;
            set => SetField(ref _SelectedProject, value);
        }

        /// <summary>
        /// IsProjectsVisible and IsProjectEditVisible are opposites for a wholesaler, while the
        /// office hides the list and shows the edit field.
        /// </summary>
        public bool IsProjectsVisible
        {
            get => _IsProjectsVisible;
            set => SetField(ref _IsProjectsVisible, value);
        }

        public bool IsProjectEditVisible
        {
            get => _IsProjectEditVisible;
            set => SetField(ref _IsProjectEditVisible, value);
        }

        /// <summary>
        /// Free-text project, shown when the office is chosen or the wholesaler has no projects;
        /// cleared on every recipient change.
        /// </summary>
        public string ProjectEdit
        {
            get => _ProjectEdit;
            set => SetField(ref _ProjectEdit, value);
        }

        /// <summary>
        /// Set only by SelectedSendToItemChanged; Next uses it to choose between sending at once
        /// and moving on to the delivery screen.
        /// </summary>
        public bool IsSendToOfficeSelected
        {
            get => _IsSendToOfficeSelected;
            set => SetField(ref _IsSendToOfficeSelected, value);
        }

        public bool IsReferenceEnabled
        {
            get => _IsReferenceEnabled;
            set => SetField(ref _IsReferenceEnabled, value);
        }

        /// <summary>
        /// Typed by the user only while IsReferenceEnabled is true; otherwise
        /// SelectedSendToItemChanged fills it from the order, a store or the settings employee.
        /// </summary>
        public string Reference
        {
            get => _Reference;
            set => SetField(ref _Reference, value);
        }

        /// <summary>
        /// Display text only, either the address string or the placeholder label; the address
        /// object that travels in the send model is SelectedAddress.
        /// </summary>
        public string DeliveryAddress
        {
            get => _DeliveryAddress;
            set => SetField(ref _DeliveryAddress, value);
        }

        public string LabelMarking
        {
            get => _LabelMarking;
            set => SetField(ref _LabelMarking, value);
        }

        public string MessageToCarrier
        {
            get => _MessageToCarrier;
            set => SetField(ref _MessageToCarrier, value);
        }

        public IEnumerable<PurchaseOrderSendingMethodItem> SendingMethods
        {
            get => _SendingMethods;
            set => SetField(ref _SendingMethods, value);
        }

        public PurchaseOrderSendingMethodItem SelectedSendingMethod
        {
            get => _SelectedSendingMethod;
            set => SetField(ref _SelectedSendingMethod, value);
        }

        #endregion

        #region Commands

        public ICommand CancelCommand
        {
            // Each command is built on first read and cached in its field, so later reads return
            // the same instance.
            get => _CancelCommand ??
                      (_CancelCommand =
                          new CustomCommand(async () => { await Cancel(); }));
        }

        public ICommand NextCommand
        {
            get => _NextCommand ??
                        (_NextCommand =
                            new CustomCommand(async () => { await Next(); }));
        }

        public ICommand OpenDeliveryAddressCommand
        {
            get => _OpenDeliveryAddressCommand ??
                        (_OpenDeliveryAddressCommand =
                            new CustomCommand(async () => { await OpenDeliveryAddress(); }));
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Only stores the managers and sets screen text; DeliveryAddress shows the placeholder
        /// label until OnInitializeAsync looks up a default address.
        /// </summary>
        public PurchaseOrderSendGeneralViewModel(MenuController menuController,
            IStoreManager storeManager,
            IWholesalerProjectManager wholesalerProjectManager,
            IEmployeeManager employeeManager,
            IOrderManager orderManager,
            ISettingsManager settingsManager,
            ISharedPreferences sharedPreferences,
            IGrossistFtpManager grossistFtpManager,
            IPurchaseOrderSendManager purchaseOrderSendManager) : base(menuController)
        {
            _storeManager = storeManager;
            _wholesalerProjectManager = wholesalerProjectManager;
            _employeeManager = employeeManager;
            _sharedPreferences = sharedPreferences;
            _grossistFtpManager = grossistFtpManager;
            _purchaseOrderSendManager = purchaseOrderSendManager;
            _orderManager = orderManager;
            _settingsManager = settingsManager;
            Title = SharedStrings.PurchaseOrderSendGeneral_Title;
            DeliveryAddress = SharedStrings.PurchaseOrderSendDelivery_DeliveryAddress_Label;
        }

        #endregion

        #region Screen Initialization

        /// <summary>
        /// Does all its work synchronously and returns an already completed task.
        /// </summary>
        protected override Task OnInitializeAsync()
        {
            // The stores, order and destination must be in place before SelectedSendToItem is
            // assigned below, because that setter runs SelectedSendToItemChanged, which builds the
            // reference from them.
            _userStore = _storeManager.GetUserStore();
            _departmentStore = _storeManager.GetDepartmentStore();
            _destination = Context.OrderId.ToDestination();

            // Only the customer-order destination loads an order; for the store destinations
            // _orderModel stays null.
            if (_destination == PurchaseOrderDestination.PurchasedToOrder)
            {
                _orderModel = _orderManager.GetOrderModel(Context.OrderId);
            }

            if (_orderModel != null)
            {
                // When the order is found the destination is derived again from the stored order's
                // Id rather than from the navigation parameter.
                _destination = _orderModel.Id.ToDestination();
            }

            if (_destination == PurchaseOrderDestination.PurchasedToOrder)
            {
                var tmpCustomerItem = TextFormatters.OrderCustomerFormatting(_orderModel.OrderNumber, _orderModel.Id,
                    _orderModel.CustomerName);
                PurchaseOrderDestinationText = SharedStrings.PurchaseOrderSendGeneral_Destination_Order + " " + tmpCustomerItem;
                PurchaseOrderDestinationImage = Graphics.Forms.Order;
            }
            else if (_destination == PurchaseOrderDestination.PurchasedToOwnStore)
            {
                // With no user store the name is null, and string concatenation leaves the label
                // ending in a bare space.
                var tmpItem = _userStore?.Name;
                PurchaseOrderDestinationText = SharedStrings.PurchaseOrderSendGeneral_Destination_OwnStore + " " + tmpItem;
                PurchaseOrderDestinationImage = Graphics.Forms.OwnStore;
            }
            else if (_destination == PurchaseOrderDestination.PurchasedToDepartmentStore)
            {
                PurchaseOrderDestinationText = SharedStrings.PurchaseOrderSendGeneral_Destination_DepartmentStore;
                PurchaseOrderDestinationImage = Graphics.Forms.DepartmentStore;
            }

            // The office entry has no Wholesaler; SelectedSendToItemChanged recognises it by Id
            // alone.
            var purchaseOrderSendToItemOffice = new PurchaseOrderSendTo
            {
                DisplayName = SharedStrings.PurchaseOrderSendGeneral_SendTo_SendToOfficeItem,
                Id = SendToOfficeId
            };

            var sendToList = _grossistFtpManager.GetAll().Select(x => new PurchaseOrderSendTo(x)).ToList();

            // The same office object is pinned on its own and inserted at the front of the full
            // list, so it appears in both collections.
            PinnedSendToItems = new List<PurchaseOrderSendTo>() { purchaseOrderSendToItemOffice };
            sendToList.Insert(SendToOfficeId, purchaseOrderSendToItemOffice);

            SendToItems = sendToList;

            // Restores last session's recipient by Id; when that wholesaler is gone or nothing was
            // stored, falls back to the office entry, which First always finds because it was just
            // inserted.
            var lastId = _sharedPreferences.LastPurchaseOrderSendToId;
            var lastSelected = SendToItems.FirstOrDefault(x => x.Id == lastId);

            if (lastSelected != null)
            {
                SelectedSendToItem = lastSelected;
            }
            else
            {
                SelectedSendToItem = SendToItems.First(x => x.Id == SendToOfficeId);
            }

            // These Ids are what SaveLastSelected stores and the lookup below matches, so they
            // must stay stable for a saved choice to be found; the order of the list, not the Ids,
            // decides the item order of SendingMethods.
            var purchaseOrderSendingMethodOnline = new PurchaseOrderSendingMethodItem()
            {
                SendingMethod = SendMethodType.Online,
                DisplayName = SharedStrings.PurchaseOrderSendGeneral_SendingMethod_Online,
                Id = 3,
            };

            var purchaseOrderSendingMethodPhone = new PurchaseOrderSendingMethodItem()
            {
                SendingMethod = SendMethodType.Phone,
                DisplayName = SharedStrings.PurchaseOrderSendGeneral_SendingMethod_Phone,
                Id = 1
            };

            var purchaseOrderSendingMethodEmail = new PurchaseOrderSendingMethodItem()
            {
                SendingMethod = SendMethodType.Email,
                DisplayName = SharedStrings.PurchaseOrderSendGeneral_SendingMethod_Email,
                Id = 2
            };

            SendingMethods = new List<PurchaseOrderSendingMethodItem>()
            {
                purchaseOrderSendingMethodOnline,
                purchaseOrderSendingMethodPhone,
                purchaseOrderSendingMethodEmail
            };

            // A stored id that matches none of the three items falls back to the online method.
            var lastSendingMethodId = _sharedPreferences.LastPurchaseOrderSendingMethodId;
            var lastSendingMethodSelected =
                SendingMethods.FirstOrDefault(x => x.Id == lastSendingMethodId);

            if (lastSendingMethodSelected != null)
            {
                SelectedSendingMethod = lastSendingMethodSelected;
            }
            else
            {
                SelectedSendingMethod = SendingMethods.First(x => x.Id == purchaseOrderSendingMethodOnline.Id);
            }

            // Marking and carrier message start from the values written by the last
            // SaveLastSelected call.
            LabelMarking = _sharedPreferences.LastPurchaseOrderLabelMarking;
            MessageToCarrier = _sharedPreferences.LastPurchaseOrderMessageToCarrier;
            // Runs last, after the order is known, because the default address lookup is given
            // _orderModel.
            GetDefaultDeliveryAddress();

            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// Reshapes the form for the chosen recipient. The office gets an empty editable reference
        /// and free-text project; a wholesaler gets a reference derived from destination, its
        /// SendOrderFileFormatFtp and CustomerReferenceContentId, plus its own project list. An
        /// item that is neither the office nor carries a Wholesaler changes nothing.
        /// </summary>
        private void SelectedSendToItemChanged(PurchaseOrderSendTo selectedItem)
        {
            if (selectedItem == null)
                return;

            //Primært hvis man velger kontor, usynliggjør mes deres referanse feltet
            if (selectedItem.Id == SendToOfficeId)
            {
                // Office sends skip the delivery screen, so the button reads Send, and no
                // wholesaler project list applies, so only free text is offered.
                IsSendToOfficeSelected = true;
                IsProjectEditVisible = true;
                Reference = null;
                IsReferenceEnabled = true;
                IsProjectsVisible = false;
                NextCommandText = SharedStrings.PurchaseOrderSendGeneral_Send;
                SelectedProject = null;
                ProjectEdit = null;
            }
            //Hvis velgeren en grossist, setter man den referanse alternativer basert på kundens verdi og valgt sendemetode
            else if (selectedItem.Wholesaler != null)
            {
                IsSendToOfficeSelected = false;
                // Content id 2 hands the reference to the user; any other value locks the field
                // and it is filled by the switch or the employee fallback.
                var isCustomerReferecence = (selectedItem.Wholesaler.CustomerReferenceContentId == SpecialCustomerReferenceContentId);
                var fileFormat = selectedItem.Wholesaler.SendOrderFileFormatFtp;

                //sjekker spesialtilfellet der brukeren skal kunne taste eget referanse feltet.
                //dvs når grossiten har innstillingen satt til 2
                if (isCustomerReferecence)
                {
                    Reference = null;
                    IsReferenceEnabled = true;
                }
                // andre mulige tilfeller bestemmes av referansetypen grossisten har, custoerReferenceTypeId=1 for bokstavene B, O, H, L, eller =9
                else
                {
                    //Setter forhåndsbestemt prefix-postfix, med fast lengde alltid som vist i FTP_UTVEKSLING, unntaket er for ordren der kunden må sette referanse selv.
                    //hvis ikke noe naturlig verdi finne vi den referanse i innstillingen
                    IsReferenceEnabled = false;
                    // True once the reference is settled, either built from the order or store or
                    // cleared because that record is missing; if still false after the switch, the
                    // employee reference is used. A destination outside the three cases always
                    // reaches the fallback.
                    var needsDefaultReferance = false;
                    switch (_destination)
                    {
                        case PurchaseOrderDestination.PurchasedToOrder:
                            string orderNumber = null;
                            if (_orderModel != null)
                            {
                                orderNumber = _orderModel.OrderNumber;
                                // An empty order number falls back to the absolute order Id, so Id
                                // -42 gives "42".
                                var orderId = Math.Abs(_orderModel.Id);
                                if (string.IsNullOrEmpty(orderNumber))
                                    orderNumber = orderId.ToString();
                            }
                            else
                            {
                                Reference = null;
                                needsDefaultReferance = true;
                            }

                            //for purchase ordrer
                            if (fileFormat == PurchaseOrderFileFormat.Order)
                            {
                                if (_orderModel != null)
                                {
                                    // Pad then cut to exactly 7 characters: order "12345" gives
                                    // "B12345  " with two trailing spaces, and "123456789" gives
                                    // "B1234567", so this reference is always 8 characters long.
                                    Reference = ReferencePrefixOrderB + orderNumber.PadRight(PaddingPurchasedToOrder).Substring(0, PaddingPurchasedToOrder);
                                    needsDefaultReferance = true;
                                }
                            }
                            else if (fileFormat == PurchaseOrderFileFormat.Cumulative
                                    || fileFormat == PurchaseOrderFileFormat.UtetFileCsv
                                    || selectedItem.Wholesaler.CustomerReferenceContentId == AnotherSpecialCustomerReferenceContentId)
                            {
                                if (_orderModel != null)
                                {
                                    // Unpadded form, e.g. "O12345". With a file format other than
                                    // these and a content id other than 0 the flag stays false
                                    // here and the employee fallback applies.
                                    Reference = ReferencePrefixOrderO + orderNumber;
                                    needsDefaultReferance = true;
                                }
                            }
                            break;

                        case PurchaseOrderDestination.PurchasedToOwnStore:
                            string backOfficeIdOwn = null;
                            if (_userStore != null)
                            {
                                backOfficeIdOwn = _userStore.BackOfficeId;
                                // An empty back office id falls back to the absolute store Id, as
                                // with the order number above.
                                var id = Math.Abs(_userStore.Id);
                                if (string.IsNullOrEmpty(backOfficeIdOwn))
                                    backOfficeIdOwn = id.ToString();
                            }
                            else
                            {
                                Reference = null;
                                needsDefaultReferance = true;
                            }

                            // for egen butikk
                            if (fileFormat == PurchaseOrderFileFormat.Order)
                            {
                                if (_userStore != null)
                                {
                                    // Pad then cut to 4 characters: back office id "12" gives "H12
                                    // " and "123456" gives "H1234", always 5 characters in total.
                                    Reference = ReferencePrefixOwnStore + backOfficeIdOwn.PadRight(PaddingPurchasedToOwnStore).Substring(0, PaddingPurchasedToOwnStore);
                                    needsDefaultReferance = true;
                                }
                            }
                            else if (fileFormat == PurchaseOrderFileFormat.Cumulative
                                    || fileFormat == PurchaseOrderFileFormat.UtetFileCsv
                                    || selectedItem.Wholesaler.CustomerReferenceContentId == AnotherSpecialCustomerReferenceContentId)
                            {
                                if (_userStore != null)
                                {
                                    // Unpadded form, so back office id "123456" gives "H123456".
                                    Reference = ReferencePrefixOwnStore + backOfficeIdOwn;
                                    needsDefaultReferance = true;
                                }
                            }

                            break;

                        case PurchaseOrderDestination.PurchasedToDepartmentStore:
                            string backOfficeIdDepartment = null;
                            if (_departmentStore != null)
                            {
                                backOfficeIdDepartment = _departmentStore.BackOfficeId;
                                var id = Math.Abs(_departmentStore.Id);
                                if (string.IsNullOrEmpty(backOfficeIdDepartment))
                                    backOfficeIdDepartment = id.ToString();
                            }
                            else
                            {
                                Reference = null;
                                needsDefaultReferance = true;
                            }

                            // for depertement
                            if (fileFormat == PurchaseOrderFileFormat.Order)
                            {
                                if (_departmentStore != null)
                                {
                                    // Same 4-character width as the own store, e.g. "7" gives "L7
                                    // " with three trailing spaces.
                                    Reference = ReferencePrefixDepartmentStore + backOfficeIdDepartment.PadRight(PaddingPurchasedToOwnStore).Substring(0, PaddingPurchasedToOwnStore);
                                    needsDefaultReferance = true;
                                }
                            }
                            else if (fileFormat == PurchaseOrderFileFormat.Cumulative
                                     || fileFormat == PurchaseOrderFileFormat.UtetFileCsv
                                     || selectedItem.Wholesaler.CustomerReferenceContentId == AnotherSpecialCustomerReferenceContentId)
                            {
                                if (_departmentStore != null)
                                {
                                    // Unpadded form with the L prefix, e.g. "L123456".
                                    Reference = ReferencePrefixDepartmentStore + backOfficeIdDepartment;
                                    needsDefaultReferance = true;
                                }
                            }

                            break;
                    }

                    //Feltering av referanse feltet om verdi ikke finnes over, setter man det til ans referansen i innstillingene.
                    if (!needsDefaultReferance)
                    {
                        // Uses the employee whose id is IdAns in the settings, formatted as back
                        // office id, " - " and name. If no such employee exists the reference is
                        // left untouched, so it can still hold the value set for an earlier
                        // recipient.
                        var employee = _employeeManager.GetEmployeeById(_settingsManager.GetSettings().IdAns);
                            
                        if (employee != null)
                            Reference = employee.BackofficeId + " - " + employee.Name;
                    }
                }

                //Wholesaler has projects
                var projects = _wholesalerProjectManager.GetWholesalerProjects(selectedItem.Wholesaler.WholesalerId,
                    selectedItem.Wholesaler.CustomerNumber);
                    
                // Projects are fetched by wholesaler id and customer number; the first one is
                // preselected, and the free-text ProjectEdit field is shown only when the list is
                // empty.
                Projects = projects.Select(x => new PurchaseOrderWholesalerProject(x)).ToList();

                SelectedProject = Projects.FirstOrDefault();
                IsProjectsVisible = SelectedProject != null;
                IsProjectEditVisible = SelectedProject == null;
                ProjectEdit = null;

                // Wholesaler sends continue to the delivery screen, hence Next rather than Send.
                NextCommandText = SharedStrings.PurchaseOrderSendGeneral_Next;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Builds the send model from the current fields first, so both branches carry the same
        /// data. Only the office branch saves the order and the user's preferences here; the
        /// wholesaler branch passes the model with the connection, order, project and destination
        /// to the delivery screen.
        /// </summary>
        private async Task Next()
        {
            var sendModel = PreparePurchaseOrderSendModel();

            if (IsSendToOfficeSelected)
            {
                await SendOrder(sendModel);
            }
            else
            {                
                var nextParameters = new PurchaseOrderSendDeliveryNavParam
                {
                    WholesalerConnection = SelectedSendToItem.Wholesaler,
                    Order = _orderModel,
                    WholesalerProject = SelectedProject?.Project,
                    SendModel = sendModel,
                    Destination = _destination
                };

                await Navigation.NavigateToAsync<PurchaseOrderSendDeliveryViewModel, PurchaseOrderSendDeliveryNavParam>(nextParameters);
            }
        }

        /// <summary>
        /// Saves and finalises an office send. Whatever SavePurchaseOrderSend returns, the screen
        /// is then left: to the root sync screen for an outbound sync when the Ordre flag is set in
        /// AutoSyncInnstillinger, otherwise back with a ScreenResult.
        /// </summary>
        private async Task SendOrder(PurchaseOrderSendModel purchaseOrderSendModel)
        {
            //Saves the input done.
            SaveLastSelected();

            // Preferences were written just before, so they are kept even when this save returns
            // false. Only on success is the user asked about deleting the local copy, and that
            // answer is passed to FinalizeOrder with the purchase order id.
            if (_purchaseOrderSendManager.SavePurchaseOrderSend(purchaseOrderSendModel))
            {
                var deleteLocalCopy = await Dialog.ShowMessage(SharedStrings.DeletePurchaseOrderLocalCopy_Message,
                    SharedStrings.DeletePurchaseOrderLocalCopy_Title,
                    SharedStrings.BasicData_Delete, SharedStrings.Common_Cancel);

                _purchaseOrderSendManager.FinalizeOrder(this.Context.PurchaseOrderId, deleteLocalCopy);
            }

            // Starter Sync dersom automatisk synkronisering av ordre er slått på.
            if (_settingsManager.GetSettings().AutoSyncInnstillinger.HasFlag(AutoSyncInnstillinger.Ordre))
                await Navigation.NavigateToRootAsync<SyncViewModel, SyncViewModel.SyncParameters>(
                    new SyncViewModel.SyncParameters(NorbeVio.Sync.Enums.SyncType.Outbound));
            else
                await Navigation.NavigateBackAsync<ScreenResult>(new ScreenResult());
        }

        /// <summary>
        /// Order is attached only for the customer-order destination, Wholesaler is null for the
        /// office item, and DeliveryAddress carries the SelectedAddress object rather than the
        /// display text. SelectedSendingMethod is read directly and relies on OnInitializeAsync
        /// having set it.
        /// </summary>
        private PurchaseOrderSendModel PreparePurchaseOrderSendModel()
        {
            var purchaseOrderSendModel = new PurchaseOrderSendModel
            {
                IsSendToOffice = IsSendToOfficeSelected,
                LabelMarking = LabelMarking,
                MessageToCarrier = MessageToCarrier,
                Order = _destination == PurchaseOrderDestination.PurchasedToOrder
                    ? _orderModel
                    : null,
                Project = SelectedProject?.Project,
                PurchaseOrderId = Context.PurchaseOrderId,
                Reference = Reference,
                ProjectEdit = ProjectEdit,
                SendingMethod = SelectedSendingMethod.SendingMethod,
                Wholesaler = SelectedSendToItem?.Wholesaler,
                DeliveryAddress = SelectedAddress
            };

            return purchaseOrderSendModel;
        }

        /// <summary>
        /// The ids, marking and message saved here are what OnInitializeAsync restores next time; a
        /// null selection leaves its stored id untouched, and LabelMarking and MessageToCarrier are
        /// written even when null or empty.
        /// </summary>
        private void SaveLastSelected()
        {
            if (SelectedSendToItem != null)
            {
                _sharedPreferences.LastPurchaseOrderSendToId = SelectedSendToItem.Id;
            }

            if (SelectedSendingMethod != null)
            {
                _sharedPreferences.LastPurchaseOrderSendingMethodId = SelectedSendingMethod.Id;
            }

            _sharedPreferences.LastPurchaseOrderLabelMarking = LabelMarking;
            _sharedPreferences.LastPurchaseOrderMessageToCarrier = MessageToCarrier;

            SaveLastAddress(SelectedAddress);
        }

        private void SaveLastAddress(DeliveryAddress deliveryAddress)
        {
            // A null address is skipped, so the previously stored address fields remain.
            if (deliveryAddress == null)
                return;

            _sharedPreferences.LastDeliveryAddress_Address = deliveryAddress.Address;
            _sharedPreferences.LastDeliveryAddress_StreetNumber = deliveryAddress.StreetNumber;
            _sharedPreferences.LastDeliveryAddress_Address2 = deliveryAddress.Address2;
            _sharedPreferences.LastDeliveryAddress_PostalCode = deliveryAddress.PostalCode;
            _sharedPreferences.LastDeliveryAddress_Town = deliveryAddress.Town;
        }

        /// <summary>
        /// The address screen gets the order and current project; the current address is passed
        /// only after that screen has returned once, so the first opening does not receive the
        /// default address found during initialisation.
        /// </summary>
        private async Task OpenDeliveryAddress()
        {
            var parameters = new PurchaseOrderSendDeliveryAddressNavParam()
            {
                Order = _orderModel,
                WholesalerProject = SelectedProject?.Project
            };

            if (_reactivatedFromDeliveryAddressSelector)
            {
                parameters.Address = SelectedAddress;
            }

            await Navigation.NavigateToAsync<PurchaseOrderSendDeliveryAddressViewModel, PurchaseOrderSendDeliveryAddressNavParam>(parameters);
        }

        private async Task Cancel()
        {
            await Navigation.NavigateBackAsync();
        }

        /// <summary>
        /// Called when the address screen returns. A null result resets the display text to the
        /// placeholder label, and the flag makes every later OpenDeliveryAddress pass the chosen
        /// address along.
        /// </summary>
        public Task ReactivateAsync(DeliveryAddress result)
        {
            SetDeliveryAddress(result);
            _reactivatedFromDeliveryAddressSelector = true;
            return Task.FromResult<object>(null);
        }

        private void SetDeliveryAddress(DeliveryAddress result)
        {
            SelectedAddress = result;

            if (SelectedAddress != null)
            {
                DeliveryAddress = SelectedAddress.ToString();
                return;
            }

            DeliveryAddress = SharedStrings.PurchaseOrderSendDelivery_DeliveryAddress_Label;
        }

        /// <summary>
        /// Asks the manager for a default with only the order given; with no result SelectedAddress
        /// stays null and the placeholder label is shown.
        /// </summary>
        private void GetDefaultDeliveryAddress()
        {
            SelectedAddress = _purchaseOrderSendManager.GetDefaultDeliveryAddress(null, null, _orderModel);
            if (SelectedAddress != null)
            {
                DeliveryAddress = SelectedAddress.ToString();
                return;
            }

            DeliveryAddress = SharedStrings.PurchaseOrderSendDelivery_DeliveryAddress_Label;
        }

        #endregion
    }
}
