/*
 * Builds the display row for one purchase order in a list. The constructor stores the parent list
 * view model, the model and the list status, then FillFields copies and derives each displayed
 * property once; nothing in this class recomputes them later. Helper methods pick the name, the
 * item-count status text, a type icon and a reception icon from the model's receive type, order id
 * and counts. A tap runs the base handling first and then passes this item to the parent's
 * ItemTappedCommand when one is set.
 */
using NorbeVio.Bll.Constants;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.Graphics;
using NorbeVio.Resource.LocalizedStrings;
using System;
using System.Threading.Tasks;

namespace NorbeVio.Content.PurchaseOrders
{
    public class PurchaseOrderListItemViewModel : BaseListItemViewModel
    {
        #region Properties

        private PurchaseOrderListViewModel _parent { get; }
        private bool _isOrderMode { get; }

        public PurchaseOrderListModel Model { get; }
        public PurchaseOrderListStatus PurchaseOrderListStatus { get; }

        public int Id { get; set; }
        public string TypeIcon { get; set; }
        public bool IsTypeIconVisible { get; set; }
        public string ReceptionStatusIcon { get; set; }
        public bool IsReceptionStatusIconVisible { get; set; }
        public string DateString { get; set; }
        public DateTime DateForSorting { get; set; }
        public string Name { get; set; }
        public string AdditionalInfo { get; set; }
        public string Status { get; set; }
        public int TotalAmount { get; set; }
        public bool IsStoreMovement { get; set; }
        public PurchaseOrderReceiveType PurchaseOrderReceiveType { get; set; }
        public int OrderId { get; set; }
        #endregion
        #region Constructors

        public PurchaseOrderListItemViewModel(PurchaseOrderListViewModel parent, PurchaseOrderListModel model, PurchaseOrderListStatus purchaseOrderListStatus, bool isOrderMode = false)
            : base(parent)
        {
            _parent = parent;
            _isOrderMode = isOrderMode;
            Model = model;
            PurchaseOrderListStatus = purchaseOrderListStatus;
            // This runs after Model and PurchaseOrderListStatus are assigned, because the helpers
            // read both and GetReceptionStatusIcon depends on the status.
            FillFields();
        }

        #endregion
        #region Fill

        private void FillFields()
        {
            Id = Model.Id;
            DateString = DateHelper.GetDateStringWithOptionalYear(Model.OrderDate, false, true, false);
            DateForSorting = Model.OrderDate;
            // With no order number the extra line stays empty. Otherwise it is formatted from the
            // order number, the order id and the customer name.
            AdditionalInfo = !string.IsNullOrEmpty(Model.OrderNumber) ? TextFormatters.OrderCustomerFormatting(Model.OrderNumber, Model.IdOrder, Model.CustomerName) : string.Empty;
            Status = GetStatusString();
            TypeIcon = GetTypeIcon();
            // The visibility flags are derived from the icon strings, so they must be set after
            // the icons are computed. An empty icon means the view hides that icon.
            IsTypeIconVisible = !string.IsNullOrEmpty(TypeIcon);
            ReceptionStatusIcon = GetReceptionStatusIcon(Model);
            IsReceptionStatusIconVisible = !string.IsNullOrEmpty(ReceptionStatusIcon);
            TotalAmount = Model.TotalCustomerPrice;
            // These four sync receive types count as store movements. The same four get a fixed
            // localized name in GetName and their own icon in GetTypeIcon.
            IsStoreMovement = Model.PurchaseOrderReceiveType == PurchaseOrderReceiveType.ReceptionSyncAddedInOffice ||
                                Model.PurchaseOrderReceiveType == PurchaseOrderReceiveType.ReceptionSyncTakenInOffice ||
                                Model.PurchaseOrderReceiveType == PurchaseOrderReceiveType.ReceptionSyncAddedByOtherPda ||
                                Model.PurchaseOrderReceiveType == PurchaseOrderReceiveType.ReceptionSyncTakenByOtherPda;
            Name = GetName();
            PurchaseOrderReceiveType = Model.PurchaseOrderReceiveType;
            OrderId = Model.IdOrder;
        }

        /// <summary>
        /// The four sync receive types show a fixed localized label. Every other type shows the
        /// model's own name.
        /// </summary>
        private string GetName()
        {
            switch (Model.PurchaseOrderReceiveType)
            {
                case PurchaseOrderReceiveType.ReceptionSyncAddedInOffice:
                    return SharedStrings.PurchaseOrderReceiveType_ReceptionSyncAddedInOffice;
                case PurchaseOrderReceiveType.ReceptionSyncTakenInOffice:
                    return SharedStrings.PurchaseOrderReceiveType_ReceptionSyncTakenInOffice;
                case PurchaseOrderReceiveType.ReceptionSyncAddedByOtherPda:
                    return SharedStrings.PurchaseOrderReceiveType_ReceptionSyncAddedByOtherPda;
                case PurchaseOrderReceiveType.ReceptionSyncTakenByOtherPda:
                    return SharedStrings.PurchaseOrderReceiveType_ReceptionSyncTakenByOtherPda;
                default:
                    return Model.Name;
            }
        }

        /// <summary>
        /// Example: with 5 items of which 2 are received, this gives the plural article text for 5
        /// followed by the received text for 2. If 0 or all 5 are received, only the article text
        /// appears. A count of 1 uses the singular text. With 0 items the article part is empty,
        /// but a positive received count still adds its text.
        /// </summary>
        private string GetStatusString()
        {
            var statusString = string.Empty;

            if (Model.TotalNbrOfItems == 1)
            {
                statusString += string.Format(SharedStrings.PurchaseOrderListItemStatus_ArticleSi, Model.TotalNbrOfItems);
            }
            else if (Model.TotalNbrOfItems > 1)
            {
                statusString += string.Format(SharedStrings.PurchaseOrderListItemStatus_ArticlePl, Model.TotalNbrOfItems);
            }
            if (Model.ReceivedItems > 0 && Model.ReceivedItems != Model.TotalNbrOfItems)
            {
                statusString += string.Format(SharedStrings.PurchaseOrderListItemStatus_Received, Model.ReceivedItems);
            }
            return statusString;
        }

        private string GetReceptionStatusIcon(PurchaseOrderListModel model)
        {
            var iconSource = string.Empty;

            // && binds tighter than ||. So the result is empty unless the status is NotSent and
            // the receive type is ReceptionInApp or ReceptionSyncPda.
            if (PurchaseOrderListStatus != PurchaseOrderListStatus.NotSent ||
                model.PurchaseOrderReceiveType != PurchaseOrderReceiveType.ReceptionInApp &&
                model.PurchaseOrderReceiveType != PurchaseOrderReceiveType.ReceptionSyncPda)
            {
                return iconSource;
            }

            // AllReceived 1 maps to the all icon and 2 to the some icon. Any other value,
            // including 0, falls to the none icon.
            switch (model.AllReceived)
            {
                case 1: //All
                    iconSource = ListItem.ListItemMaterialAll;
                    break;
                case 2: //Some
                    iconSource = ListItem.ListItemMaterialSome;
                    break;
                default: //None
                    iconSource = ListItem.ListItemMaterialNone;
                    break;
            }

            return iconSource;
        }

        private string GetTypeIcon()
        {
            // This check comes first, so an order whose id matches the department store id gets
            // the main-store icon even when its receive type is one of the sync types.
            if (Model.IdOrder == SharedConstants.DepartmentStoreId)
            {
                return ListItem.PurchaseOrderListItemMainStore;
            }

            if (Model.PurchaseOrderReceiveType == PurchaseOrderReceiveType.ReceptionSyncAddedInOffice)
            {
                return ListItem.PurchaseOrderListItemAddedInOffice;
            }

            if (Model.PurchaseOrderReceiveType == PurchaseOrderReceiveType.ReceptionSyncTakenInOffice)
            {
                return ListItem.PurchaseOrderListItemTakenInOffice;
            }

            if (Model.PurchaseOrderReceiveType == PurchaseOrderReceiveType.ReceptionSyncAddedByOtherPda)
            {
                return ListItem.PurchaseOrderListItemAddedByOtherPDA;
            }

            if (Model.PurchaseOrderReceiveType == PurchaseOrderReceiveType.ReceptionSyncTakenByOtherPda)
            {
                return ListItem.PurchaseOrderListItemTakenByOtherPDA;
            }

            // If no earlier rule matched, a nonzero order id shows the order icon and an id of 0
            // shows the store icon.
            return Model.IdOrder != 0 ? ListItem.Order : ListItem.Store;
        }

        #endregion
        #region Event handling

        protected override async Task ProcessTappedAsync()
        {
            // The base tap handling finishes before the parent command runs. If the parent has no
            // command, only the base handling happens.
            await base.ProcessTappedAsync();

            if (_parent.ItemTappedCommand != null)
            {
                await _parent.ItemTappedCommand.ExecuteAwaitable(this);
            }
        }

        #endregion
    }
}
