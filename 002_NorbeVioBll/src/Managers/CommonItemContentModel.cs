/*
 * Holds the state of one checklist as public fields, filled by hand through the empty constructor
 * or copied from a SluttReg entity. Equipment and signature questions are computed properties over
 * those fields, so they follow any later field change.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
    public class CommonItemContentModel
    {
        public List<CommonItemContentItemModel> Items;
        public int OrdreNumber;
        /// <summary>
        /// Any nonzero EquipmentId counts as linked, including negatives; the next property narrows
        /// this to positive ids, so -3 is linked but not to not-new equipment, and 0 is neither.
        /// </summary>
        public bool IsLinkedToEquipment => EquipmentId != 0;
        public bool IsLinkedToNotNewEquipment => IsLinkedToEquipment && EquipmentId > 0;
        public System.DateTime? SignatureDateUser;
        public System.DateTime? SignatureDateCustomer;
        public int EquipmentId;
        public int Type;
        public bool CustomerSignatureRequired;
        public int Id;
        public int OwnerId;
        public string Name;
        public int CustomerSignatureNoReason;
        public bool IsFinished;

        public CommonItemContentModel()
        {
        }

        public CommonItemContentModel(SluttReg entity)
        {
            OwnerId = entity.FR_Ansatt;
            Name = entity.Navn;
            OrdreNumber = entity.Ordrenummer;
            SignatureDateUser = entity.SignatureDateUser;
            SignatureDateCustomer = entity.SignatureDateCustomer;
            EquipmentId = entity.FR_Installation;
            Type = entity.FR_SluttkontrollType;
            CustomerSignatureRequired = entity.KundeSignaturKreves;
            Id = entity.ID_Sluttkontrollreg;
            IsFinished = entity.Ferdig;
            CustomerSignatureNoReason = entity.Kundesignaturnonereason;
        }

        public bool HasUserSignature => SignatureDateUser.HasValue;
        public bool HasCustomerSignature => SignatureDateCustomer.HasValue;
        /// <summary>
        /// Zero means no reason was recorded; any other value counts as a reason given.
        /// </summary>
        public bool HasNoSignatureReason => CustomerSignatureNoReason != 0;
    }
}
