/*
 * Read model for rows of EquipmentCommentListView, one per comment keyed by ID_EquipmentComment,
 * with the comment's installation and employee columns. CreationDate is stored as text, and
 * CreationDateConverted is its typed form, kept out of the column mapping by [Ignore].
 */
using SQLite;
using NorbeVio.Dal.Core;
using System;
using NorbeVio.Dal.DevTools;

namespace NorbeVio.Dal.Models {
    [Table("EquipmentCommentListView")]
    [SkipInit]
    public class VEquipmentCommentList {
        [PrimaryKey]
        public int ID_EquipmentComment { get; set; }
        public int FR_Installation { get; set; }
        public int FR_Ansatte { get; set; }
        [MaxLength(1024)]
        public string CommentMessage { get; set; }
        [MaxLength(255)]
        public string CreationDate { get; set; }

        /// <summary>
        /// Reads and writes go through DateHelper, so the property only changes the CreationDate
        /// string. A null value is passed straight to GetDbDateTimeString.
        /// </summary>
        [Ignore]
        public DateTime? CreationDateConverted {
            get {
                return DateHelper.GetNullableDateTime(CreationDate);
            }
            set {
                CreationDate = DateHelper.GetDbDateTimeString(value);
            }
        }

        public int ChangeFlag { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeIdBaksystem { get; set; }
        public bool IsInternal { get; set; }
    }
}
