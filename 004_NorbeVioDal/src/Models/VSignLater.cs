/*
 * Row of SignLaterView that pairs an order's id, name and address fields with a checklist's id,
 * name and type name, plus an int Type.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("SignLaterView")]
    [SkipInit]
    public class VSignLater
    {
        /// <summary>
        /// Type is a raw int with no enum mapping, so callers interpret its values themselves.
        /// </summary>
        public int Type { get; set; }
        public int OrderId { get; set; }
        public string OrderName { get; set; }
        public string PostalNo { get; set; }
        public string AddressName { get; set; }
        public string Workplace { get; set; }
        public string StreetNo { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Address4 { get; set; }
        public int ChecklistID { get; set; }
        public string ChecklistName { get; set; }
        public string ChecklistTypeName { get; set; }
    }
}
