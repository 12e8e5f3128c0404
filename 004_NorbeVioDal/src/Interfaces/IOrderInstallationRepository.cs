using NorbeVio.Dal.Models;
using NorbeVio.Dal.Interfaces.Base;

namespace NorbeVio.Dal.Interfaces
{
    /// <summary>
    /// Repository for installations linked to an order; its methods act on order entries tied to an
    /// equipment id.
    /// </summary>
    public interface IOrderInstallationRepository : IBaseRepository<OrderInstallation>
    {
        /// <summary>
        /// This method is used to replace one equipment with another in order installations and service tasks etc.
        /// </summary>
        /// <param name="orderId">order id</param>
        /// <param name="oldEquipmentId">Id of equipment to be replaced</param>
        /// <param name="newEquipmentId">Id of new equipment</param>
        void ChangeOrderEquipment(int orderId, int oldEquipmentId, int newEquipmentId);

        /// <summary>
        /// This method is used to remove Service Tasks etc. linked to this equipment
        /// </summary>
        /// <param name="orderId">order id</param>
        /// <param name="EquipmentId">Equipment to be deleted</param>
        void DeleteOrderEquipment(int orderId, int EquipmentId);

        /// <summary>
        /// This method checks if order contains entries that are linked to this equipment
        /// </summary>
        /// <param name="orderId">order id</param>
        /// <param name="equipmentId">id of equipment to be checked</param>
        bool OrderContainsEntriesLinkedToEquipment(int orderId, int equipmentId);
    }
}
