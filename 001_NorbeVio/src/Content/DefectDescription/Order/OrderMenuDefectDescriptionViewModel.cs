/*
 * Edits the customer defect description of one stored order. On initialization the order entity is
 * loaded and its text is shown. Editing is enabled only when the order has neither an edit lock
 * nor a free lock. Submitting writes the text back, saves the order, marks it as changed and
 * returns to the previous page.
 */
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models;
using Newtonsoft.Json;

namespace NorbeVio.Content.DefectDescription.Order
{
    public class OrderMenuDefectDescriptionViewModel : Base.DefectDescriptionViewModelBase
    {
        #region Readonly Variables

        [JsonIgnore] private readonly IOrderManager _orderManager;

        #endregion
        #region Variables

        private Ordre _model;

        #endregion
        #region Constructor

        public OrderMenuDefectDescriptionViewModel(IOrderManager orderManager)
        {
            _orderManager = orderManager;
        }

        #endregion
        #region Base Methods

        protected override async Task ExecuteSubmitCommand()
        {
            _model.CustomerDefectDescription = DefectDescription;

            _orderManager.Update(_model);
            // Marked as changed only after the update has been issued.
            _orderManager.MarkOrderAsChanged(Context.OrderId);

            await Navigation.NavigateBackAsync();
        }

        protected override Task OnInitializeAsync()
        {
            _model = _orderManager.GetOrder(Context.OrderId);

            // Assigning the text also runs the base class validity check, which sets the submit
            // button's initial state.
            DefectDescription = _model.CustomerDefectDescription;
            DefectDescriptionIsEnabled =
                !_orderManager.OrderHasEditLock(Context.OrderId) &&
                !_orderManager.OrderHasFreeLock(Context.OrderId);

            // DefectDescriptionIsEnabled is a plain auto-property, so the view learns of the new
            // value only through this explicit notification.
            OnPropertyChanged(nameof(DefectDescriptionIsEnabled));
            return Task.FromResult(false);
        }

        #endregion
    }
}
