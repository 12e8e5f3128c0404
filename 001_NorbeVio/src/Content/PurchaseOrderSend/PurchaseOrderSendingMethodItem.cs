/*
 * Pairs a SendMethodType with a display name and a numeric Id; the view model stores the Id, not
 * the enum, to restore the last choice.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.PurchaseOrderSend
{
    public class PurchaseOrderSendingMethodItem : ViewModelBase
    {
        public SendMethodType SendingMethod { get; set; }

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
    }
}
