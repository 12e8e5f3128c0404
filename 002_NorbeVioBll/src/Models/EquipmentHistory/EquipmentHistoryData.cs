/*
 * Pairs any piece of history data with the time it was synchronised; both are set in the
 * constructor and can be changed later.
 */
using System;


namespace NorbeVio.Bll.Models.EquipmentHistory
{
    public class EquipmentHistoryData<T>
    {
        public EquipmentHistoryData(T data , DateTime syncDateTime)
        {
            Data = data;
            SyncDateTime = syncDateTime;
        }
        public T Data { get; set; }

        public DateTime SyncDateTime { get; set; }
    }
}
