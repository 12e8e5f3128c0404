/*
 * Builds a bindable project entry from a model, using "WholesalerId - Name" as the label when a
 * wholesaler id exists, else the bare name.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.PurchaseOrderSend
{
    public class WholesalerProjectViewModel : ViewModelBase
    {
        private string _displayName;
        public string DisplayName
        {
            get { return _displayName; }
            set { SetField(ref _displayName, value); }
        }

        private int _id;
        public int Id
        {
            get { return _id; }
            set { SetField(ref _id, value); }
        }

        public WholesalerProjectViewModel(WholesalerProjectModel projectModel)
        {
            // projectModel must be non-null, as it is dereferenced here without a check.
            if (!string.IsNullOrEmpty(projectModel.WholesalerId))
            {
                DisplayName = projectModel.WholesalerId + " - " + projectModel.Name;
            }
            else
            {
                // A null Name passes through, leaving DisplayName null.
                DisplayName = projectModel.Name;
            }
            Id = projectModel.Id;
        }
    }
}
