/*
 * Order location whose SaveLocation also writes the new position back to the stored order through
 * the order manager.
 */
using System.Threading.Tasks;
using Xamarin.Forms.GoogleMaps;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Helpers;

namespace NorbeVio.Content.Map
{
    public class OrderLocationViewModel : BaseLocationViewModel
    {
        private readonly IOrderManager _orderManager;

        public OrderLocationViewModel(IOrderManager orderManager, int orderId, int latitude, int longitude, string address, string label,
            string[] geocodingAddresses = null)
            : base(orderId, latitude, longitude, address, label, geocodingAddresses)
        {
            _orderManager = orderManager;
        }

        public override async Task SaveLocation(Position location)
        {
            await base.SaveLocation(location);

            // The base call updates Location first; the order is then loaded by id, its work
            // location is converted back to the integer form the constructor reads, and the order
            // is saved.
            var order = _orderManager.GetOrderModel(ModelId);
            order.WorkLocationLatitude = CoordinatesHelper.DoubleToIntCoordinate(location.Latitude);
            order.WorkLocationLongitude = CoordinatesHelper.DoubleToIntCoordinate(location.Longitude);
            _orderManager.SaveOrderModel(order);
        }
    }
}
