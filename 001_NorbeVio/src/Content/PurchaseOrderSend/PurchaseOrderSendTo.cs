/*
 * Wraps one entry of the recipient list: either a wholesaler connection, whose name and Id the
 * constructor copies in, or an entry built with the parameterless constructor, such as the office,
 * where Wholesaler stays null.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.PurchaseOrderSend
{
    public class PurchaseOrderSendTo : ViewModelBase
    {
        public WholesalerConnectionModel Wholesaler { get; private set; }

        private string _DisplayName;
        public string DisplayName
        {
            get => _DisplayName;
            set => SetField(ref _DisplayName, value);
        }

        private int _Id;
        public int Id
        {
            get => _Id;
            set => SetField(ref _Id, value);
        }

        public PurchaseOrderSendTo()
        {
        }

        /// <summary>
        /// A null wholesaler leaves DisplayName null and Id 0.
        /// </summary>
        public PurchaseOrderSendTo(WholesalerConnectionModel wholesaler)
        {
            Wholesaler = wholesaler;

            if (Wholesaler != null)
            {
                DisplayName = Wholesaler.Name;
                Id = Wholesaler.Id;
            }
        }
    }
}
