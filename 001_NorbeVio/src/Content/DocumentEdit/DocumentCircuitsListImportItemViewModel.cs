/*
 * Wraps one circuit list entry for display in the import list, copying its document name, date and
 * a formatted order and customer label from the model. A tap is forwarded to the owning list view
 * model's item-tapped command, with this item as the argument.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Models.CircuitList;
using System.Threading.Tasks;

namespace NorbeVio.Content.DocumentEdit
{
    /// <summary> List item view model for document circuits import list item. </summary>
    public class DocumentCircuitsListImportItemViewModel : BaseListItemViewModel
    {
        #region Fields

        /// <summary>
        /// Kept so a tap can reach the parent's ItemTappedCommand; the same parent is also passed
        /// to the base constructor.
        /// </summary>
        private readonly DocumentCircuitsListImportViewModel _parent;
        private string _DocumentName;
        private string _Date;
        private string _OrderName;
        #endregion

        #region Properties
        public string DocumentName
        {
            get => _DocumentName;
            set => SetField(ref _DocumentName, value);
        }

        public string Date
        {
            get => _Date;
            set => SetField(ref _Date, value);
        }

        public string OrderName
        {
            get => _OrderName;
            set => SetField(ref _OrderName, value);
        }

        public CircuitListModel CircuitListModel { get; }
        #endregion

        #region Methods

        /// <summary>
        /// A null circuitListModel is accepted: the display properties then stay null, and the
        /// parent's ProcessItemTappedAsync skips document creation for such an item.
        /// </summary>
        public DocumentCircuitsListImportItemViewModel(DocumentCircuitsListImportViewModel parent, CircuitListModel circuitListModel) : base(parent)
        {
            _parent = parent;
            CircuitListModel = circuitListModel;
            if (CircuitListModel != null)
            {
                DocumentName = CircuitListModel.DocumentName;
                Date = CircuitListModel.DocumentDate;
                OrderName = TextFormatters.OrderCustomerFormatting(CircuitListModel.OrderBackofficeID, CircuitListModel.OrderID, CircuitListModel.CustomerName);
            }
        }

        /// <summary>
        /// Does nothing when the parent has no item-tapped command; otherwise it awaits that
        /// command, passing this item as its parameter.
        /// </summary>
        protected override async Task ProcessTappedAsync()
        {
            if (_parent.ItemTappedCommand != null)
            {
                await _parent.ItemTappedCommand.ExecuteAwaitable(this);
            }
        }
        #endregion
    }
}
