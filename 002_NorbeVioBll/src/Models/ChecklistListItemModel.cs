/*
 * Shapes one checklist for a list view, built either from a local checklist view row or from an
 * equipment history entry. Signature and link state are worked out from dates and ids when it is
 * built. Title, lock state and display names are settable for the caller to fill in afterwards.
 */
using System;
using NorbeVio.Bll.Converters;
using NorbeVio.Core.Helpers;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.XmlModels.EquipmentHistory;
namespace NorbeVio.Bll.Models
{

    public class ChecklistListItemModel
    {
        /// <summary>
        /// A checklist counts as linked to equipment whenever FR_Installation is nonzero.
        /// </summary>
        public ChecklistListItemModel(VChecklistList entity)
        {
            Id = entity.ID_SluttKontrollReg;
            ChecklistName = entity.SluttRegNavn;
            TypeId = entity.FR_SluttKontrollType;
            OrderId = entity.OrdreNummer;
            IsFinished = entity.Ferdig;
            EmployeeId = entity.IdAns;
            IsLinkedToEquipment = entity.FR_Installation != 0;
            InstallationId = entity.FR_Installation;
            // A date equal to default(DateTime) marks a missing signature.
            IsSignedByUser = entity.SignatureDate != default(DateTime);
            // A positive no-signature reason also counts as signed by the customer, while
            // HasNoSignatureReason below is true for any nonzero reason, negative ones included.
            IsSignedByCustomer = (entity.ClientsSignatuteDate != default(DateTime)) || entity.KundeSignaturNoneReason > 0;
            HasNoSignatureReason = entity.KundeSignaturNoneReason != 0;
            CanNotBeDeleted = entity.KanIkkeSlettes;
            Declaration = entity.Declaration;
            CopyRight = entity.CopyRight;
            Version = entity.Versjon;
            Grouping1 = entity.KB1;
            Grouping2 = entity.KB2;
            // The phase arrives as a byte array and is turned into text by BlobParser.
            Grouping3 = BlobParser.EncodeByteArray(entity.Fase);
        }
        /// <summary>
        /// A history entry is always shown as unfinished and linked to equipment. OrderId,
        /// InstallationId and the groupings stay at their defaults. The customer counts as signed
        /// only by date here, with no regard to a no-signature reason.
        /// </summary>
        public ChecklistListItemModel(ChecklistListHistoryModel.HistoryChecklist historyChecklist)
        {
            Id = historyChecklist.SluttRegID_Sluttkontrollreg;
            ChecklistName = historyChecklist.SluttRegNavn;
            TypeId = historyChecklist.SluttRegFR_Sluttkontrolltype;
            IsFinished = false;
            IsLinkedToEquipment = true;
            IsSignedByUser = historyChecklist.SignatureDate != default(DateTime);
            IsSignedByCustomer = historyChecklist.ClientsSignatuteDate != default(DateTime);
            HasNoSignatureReason = historyChecklist.SluttRegKundeSignaturNoneReason != 0;
            CanNotBeDeleted = historyChecklist.SluttRegKanIkkeSlettes;
            Declaration = historyChecklist.Declaration;
            CopyRight = historyChecklist.CopyRight;
            Version = historyChecklist.Versjon;
            // The employee id arrives as text, and EmployeeId stays 0 when it does not parse.
            if (int.TryParse(historyChecklist.AnsatteIdAns, out var id))
            {
                EmployeeId = id;
            }
        }
        public int Id { get; }
        public string ChecklistName { get; }
        public int TypeId { get; }
        public int OrderId { get; }
        public string Title { get; set; }
        public bool IsFinished { get; }
        public bool HasUnfinishedMandatoryPoints { get; set; }
        public bool IsLocked { get; set; }
        public bool IsSigned { get; set; }
        public string EmployeeChecklistName { get; set; }
        public string OrderName { get; set; }
        public DateTime SignatureDateAsDateTime { get; set; }
        /// <summary>
        /// Recomputed from SignatureDateAsDateTime on each read, without weekday or year, and with
        /// a today label where the helper gives one.
        /// </summary>
        public string SignatureDateText => DateHelper.GetDateStringWithOptionalYear(SignatureDateAsDateTime, showWeekday: false, showToday: true, showYear: false);
        public bool IsLinkedToEquipment { get; }
        public int InstallationId { get; set; }
        public bool IsSignedByUser { get; }
        public bool IsSignedByCustomer { get; }
        public bool HasNoSignatureReason { get; }
        public int EmployeeId { get; }
        public string CopyRight { get; }
        public string Version { get; }
        public int Declaration { get; }
        public bool CanNotBeDeleted { get; set; }
        public string Grouping1 { get; set; }
        public string Grouping2 { get; set; }
        public string Grouping3 { get; set; }
    }
}
