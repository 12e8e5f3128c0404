/*
 * Supplies a work location to its screen: address, name and coordinate strings, plus visibility
 * and read-only flags. It builds the address and map location models and saves a newly chosen
 * location.
 */
using NorbeVio.Content.AddressLocation;
using NorbeVio.Content.Map;

namespace NorbeVio.Content.OrderWorkLocation
{
    public interface IWorkLocationProvider
    {
        string Address { get; }
        string AddressName { get; }
        string Longitude { get; }
        string Latitude { get; }
        bool CoordinatesVisible { get; }
        bool IsReadOnly { get; }

        AddressLocationModel BuildAddressLocationModel();
        BaseLocationViewModel BuildBaseLocationViewModel();

        void SaveNewLocation(AddressLocationModel newWorkLocation);
    }
}
