/*
 * Records which equipment was last used on which order.
 */
namespace NorbeVio.Bll.Models
{
    public class LastUsedEquipmentModel
    {
        public int EquipmentId { get; set; }
        public int OrderId { get; set; }

        public LastUsedEquipmentModel(int equipmentId, int orderId)
        {
            EquipmentId = equipmentId;
            OrderId = orderId;
        }
    }
}
