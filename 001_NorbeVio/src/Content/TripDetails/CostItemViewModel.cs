/*
 * Wraps a TravelLogCost as a list item, exposing its comment and amount read-only, while the menu
 * support passed to the constructor goes to the base list-item class.
 */
using NorbeVio.Content.Shared;
using NorbeVio.Dal.Models.TravelLog;

namespace NorbeVio.Content.TripDetails
{
    public class CostItemViewModel : BaseListItemViewModel
    {
        private readonly TravelLogCost _model;

        public string Comment => _model.Comment;
        
        public double Amount => _model.Amount;

        public CostItemViewModel(IListItemMenuSupport menuSupport, TravelLogCost model) : base(menuSupport)
        {
            _model = model;
        }
    }
}
