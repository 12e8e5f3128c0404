/*
 * Manages the OrderInstallation rows that link an order to an equipment ID. It also checks whether
 * the order's Materiell, TidAnnet, SluttReg or Beskrivelse rows reference that equipment.
 */
#region Using Directives

using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;



#endregion

namespace NorbeVio.Dal.Repository
{
    public class OrderInstallationRepository : BaseRepositoryAsync<OrderInstallation>, IOrderInstallationRepository
    {

        public void ChangeOrderEquipment(int orderId, int oldEquipmentId, int newEquipmentId)
        {
            // Points every link of this order from the old equipment ID to the new one, leaving
            // other orders unchanged.
            Execute($"UPDATE OrderInstallation SET FR_Installation = {newEquipmentId} WHERE (FR_Order={orderId} AND FR_Installation={oldEquipmentId})");
        }

        public void DeleteOrderEquipment(int orderId, int EquipmentId)
        {
            var eqOrdLin = FirstOrDefault(item => item.FR_Installation == EquipmentId && item.FR_Order == orderId);
            if (eqOrdLin == null)
            {
                return;
            }
            // Rows with a negative ID are removed outright. Other rows only get Deleted = 1,
            // applied to every row of that order and equipment pair.
            if (eqOrdLin.ID_OrderInstallation < 0)
            {
                Remove(eqOrdLin);
                return;
            }
            Execute($"UPDATE OrderInstallation SET Deleted = 1 WHERE FR_Installation = {EquipmentId} AND FR_Order={orderId}");
        }

        public bool OrderContainsEntriesLinkedToEquipment(int orderId, int equipmentId)
        {
            // Checks the four tables in turn and returns true at the first one with a matching
            // row, so the later queries are skipped.
            if (ExecuteScalar<int>($"SELECT COUNT(*) FROM Materiell WHERE Ordrenummer = {orderId} AND FR_Installation = {equipmentId}") > 0)
            {
                return true;
            }

            if (ExecuteScalar<int>($"SELECT COUNT(*) FROM TidAnnet WHERE Ordrenummer = {orderId} AND FR_Installation = {equipmentId}") > 0)
            {
                return true;
            }

            if (ExecuteScalar<int>($"SELECT COUNT(*) FROM SluttReg WHERE Ordrenummer = {orderId} AND FR_Installation = {equipmentId}") > 0)
            {
                return true;
            }

            if (ExecuteScalar<int>($"SELECT COUNT(*) FROM Beskrivelse WHERE Ordrenummer = {orderId} AND FR_Installation = {equipmentId}") > 0)
            {
                return true;
            }

            return false;
        }
    }
}
