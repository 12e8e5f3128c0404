/*
 * Defines a list entry for choosing a delivery method; display name and id are set through the
 * base SetField, while DeliveryMethod is a plain auto-property that bypasses it.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.PurchaseOrderSend
{
    public class PurchaseOrderDeliveryMethodItem : ViewModelBase
    {
        private string _DisplayName;
        private int _Id;

        public string DisplayName
        {
            get { return _DisplayName; }
            set { SetField(ref _DisplayName, value); }
        }

        public int Id
        {
            get { return _Id; }
            set { SetField(ref _Id, value); }
        }

        public DeliveryMethodType DeliveryMethod { get; set; }
    }
}
