/*
 * Row shape for purchase order list views read through sqlite-net. The base class holds the
 * columns, and three empty subclasses each bind those same columns to a different view through the
 * Table attribute. The base class has no Table attribute of its own, so sqlite-net would map it to
 * a table named after the class.
 */
using System;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.DevTools;
using NorbeVio.Dal.Enums;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    public class VPurchaseOrderList
    {
        [PrimaryKey]
        public int IdBestilling { get; set; }

		public string Navn { get; set; }
        public int IdOrdre { get; set; }
        public string Ordrenummer { get; set; }
        public string KundeNavn { get; set; }
        public int Sendt { get; set; }
        public int SendeMetode { get; set; }
        public int AlleMottatt { get; set; }
        public string BestilltDato { get; set; }
        /// <summary>
        /// Ignore keeps this computed property out of the column mapping. Reads and writes pass
        /// through the BestilltDato text column via DateHelper, so the stored value stays a string.
        /// </summary>
        [Ignore]
        public DateTime BestilltDatoDate
        {
            get { return DateHelper.ConvertToSqlDate(BestilltDato); }
            set { BestilltDato = DateHelper.ConvertToSqlDateText(value, false); }
        }
        public string LevGrossist { get; set; }
        public int PakkseddelMottatt { get; set; }
        public PurchaseOrderReceiveType ReceiveType { get; set; }
        public string UnikID { get; set; }

		public int TotalNbrOfItems { get; set; }
		public int ReceivedItems { get; set; }
		public int TotalCustomerPrice { get; set; }
		public int TotalCostPrice { get; set; }
		public bool IsSendable { get; set; }
    }

    [TableAttribute("PurchaseOrderList_NotSent_View")]
    public class VPurchaseOrderList_NotSent : VPurchaseOrderList
    {
    }

    [TableAttribute("PurchaseOrderList_Finished_View")]
    public class VPurchaseOrderList_Finished : VPurchaseOrderList
    {
    }

    [TableAttribute("PurchaseOrderList_Receive_View")]
    public class VPurchaseOrderList_Receive : VPurchaseOrderList
    {
    }
}
