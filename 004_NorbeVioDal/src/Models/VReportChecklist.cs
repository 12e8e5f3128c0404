/*
 * Read model for ReportChecklistHeadingView, one row per checklist heading on a report, with name,
 * comment, footer, signature images, signer details and state flags. Signature dates are text
 * columns excluded from XML serialization. Two read-only [Ignore] properties parse them with
 * DateHelper.ConvertToSqlDate and carry DataMember names equal to the text column names.
 */
using SQLite;
using NorbeVio.Dal.Core;
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using NorbeVio.Dal.DevTools;

namespace NorbeVio.Dal.Models {
    [Table("ReportChecklistHeadingView")]
    [SkipInit]
    public class VReportChecklist {
        public int HandymanNo { get; set; }
        public int HSChecklistID { get; set; }
        public string DisplayChecklistName { get; set; }
        public string Comment { get; set; }
        public string Footer { get; set; }
        /// <summary>
        /// Both signatures are raw byte arrays, and nothing in this class decodes or checks them.
        /// </summary>
        public byte[] CustomerSignature { get; set; }
        [XmlIgnore]
        public string CustomerSignatureDate { get; set; }
        public string CustomerSignatureName { get; set; }
        public int NoCustomerSignatureReason { get; set; }
        public byte[] UserSignature { get; set; }
        [XmlIgnore]
        public string UserSignatureDate { get; set; }
        public int HSChecklistTypeID { get; set; }
        public string ChecklistTypeID { get; set; }
        public bool Finished { get; set; }
        public bool Changed { get; set; }
        public int FR_Installation { get; set; }

        /// <summary>
        /// This property is getter-only, so the date changes only through CustomerSignatureDate.
        /// UserSignatureDateTime follows the same rule with UserSignatureDate.
        /// </summary>
        [Ignore]
        [DataMember(Name = "CustomerSignatureDate")]
        public DateTime CustomerSignatureDateTime {
            get {
                return DateHelper.ConvertToSqlDate(CustomerSignatureDate);
            }
        }
        [Ignore]
        [DataMember(Name = "UserSignatureDate")]
        public DateTime UserSignatureDateTime {
            get {
                return DateHelper.ConvertToSqlDate(UserSignatureDate);
            }
        }
    }
}
