/*
 * Turns a checklist history record into a view model. It takes the record's order number and date
 * and wraps each checklist item in a CommonItemContentItemModel. Items and Date are fixed at
 * construction, while OrderId stays settable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static NorbeVio.Dal.XmlModels.EquipmentHistory.ChecklistDataHistoryModel;

namespace NorbeVio.Bll.Models.EquipmentHistory
{
    public class ChecklistListHistoryDataModel
    {
        public ChecklistListHistoryDataModel(Checklist checklist)
        {
            OrderId = checklist.SluttRegOrdreNummer;
            Items = checklist.ChecklistItems.Select(item => new CommonItemContentItemModel(item)).ToList();
            Date = checklist.ChecklistDate;
        }
        public int OrderId { get; set; }

        public List<CommonItemContentItemModel> Items { get; }
        public DateTime Date { get; }
    }
}
