/*
 * Flattens a purchase order into settable properties for the UI. Two constructors copy the same
 * fields, one from a Bestilling and one from a Pakkseddel. Only the Bestilling constructor also
 * keeps the source object in Entity, so Entity is null for models built from a Pakkseddel or by
 * the empty constructor. Two numeric fields become BLL enums by casting, and the two dates are
 * copied under different names.
 */
using System;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models
{
    using System;
    using Dal.Enums;
    using Enums;

    /// <summary>
    /// Class for purchaseOrder-model, to transport simpler data to UI.
    /// </summary>
    public class PurchaseOrderModel
    {
        /// <summary>
        /// Holds the source Bestilling for callers that need fields not copied below; only the
        /// Bestilling constructor sets it.
        /// </summary>
        public Bestilling Entity { get; set; }
        public string Name { get; set; }
        public int OrderId { get; set; }
        public SendMethodType SendMethod { get; set; }
        public PurchaseOrderSentState Sent { get; set; }
        public int OfficialInChargeId { get; set; }
        public int IdBestilling { get; set; }
        public MottattInfo AlleMottatt { get; set; }
        public string UnikID { get; set; }
        public DateTime BestilltDato { get; set; }
        public int FraBehovMedOrdre { get; set; }
        public string LevGrossist { get; set; }
        public string LevNavn { get; set; }
        public string LevAdr1 { get; set; }
        public string LevPostNr { get; set; }
        public string LevPostSted { get; set; }
        public string LevMerkes { get; set; }
        public string GrossistProsjekt { get; set; }
        public string Referanse { get; set; }
        public DateTime LevDato { get; set; }
        public int PakkseddelMottatt { get; set; }
        public string TransportMelding { get; set; }
        public string LevAdr2 { get; set; }

        /// <summary>
        /// Creates a new instance of PurchaseOrderModel
        /// </summary>
        /// <param name="entity">The entity</param>
        public PurchaseOrderModel(Bestilling entity)
        {
            // Every value is read from entity with no null check, so a null argument throws
            // NullReferenceException on this first read, before any property is assigned.
            IdBestilling = entity.IdBestilling;
            Name = entity.Navn;
            OrderId = entity.IdOrdre;
            // Enum casts do not validate: a stored value with no matching member passes through
            // unchanged as an undefined SendMethodType or PurchaseOrderSentState.
            SendMethod = (SendMethodType) entity.SendeMetode;
            Sent = (PurchaseOrderSentState) entity.Sendt;
            OfficialInChargeId = entity.Saksbehandler;
            AlleMottatt = entity.AlleMottatt;
            UnikID = entity.UnikID;
            FraBehovMedOrdre = entity.FraBehovMedOrdre;
            LevGrossist = entity.LevGrossist;
            LevNavn = entity.LevNavn;
            LevAdr1 = entity.LevAdr1;
            LevPostNr = entity.LevPostNr;
            LevPostSted = entity.LevPostSted;
            LevMerkes = entity.LevMerkes;
            GrossistProsjekt = entity.GrossistProsjekt;
            Referanse = entity.Referanse;
            // The delivery date LevDato comes from entity.Date, and BestilltDato comes from
            // entity.RequestDate at the end of this block.
            LevDato = entity.Date;
            PakkseddelMottatt = entity.PakkseddelMottatt;
            TransportMelding = entity.TransportMelding;
            LevAdr2 = entity.LevAdr2;
            BestilltDato = entity.RequestDate;

            // Assigned last, after all copied fields; the Pakkseddel constructor has no matching
            // line.
            Entity = entity;
        }

        /// <summary>
        /// Creates a new instance of PurchaseOrderModel
        /// </summary>
        /// <param name="entity">The entity</param>
        public PurchaseOrderModel(Pakkseddel entity)
        {
            // Mirrors the Bestilling mapping field for field, including the renamed dates, but
            // leaves Entity unset.
            IdBestilling = entity.IdBestilling;
            Name = entity.Navn; 
            OrderId = entity.IdOrdre;
            SendMethod = (SendMethodType)entity.SendeMetode;
            Sent = (PurchaseOrderSentState)entity.Sendt;
            OfficialInChargeId = entity.Saksbehandler;
            AlleMottatt = entity.AlleMottatt;
            UnikID = entity.UnikID;
            FraBehovMedOrdre = entity.FraBehovMedOrdre;
            LevGrossist = entity.LevGrossist;
            LevNavn = entity.LevNavn;
            LevAdr1 = entity.LevAdr1;
            LevPostNr = entity.LevPostNr;
            LevPostSted = entity.LevPostSted;
            LevMerkes = entity.LevMerkes;
            GrossistProsjekt = entity.GrossistProsjekt;
            Referanse = entity.Referanse;
            LevDato = entity.Date; 
            PakkseddelMottatt = entity.PakkseddelMottatt;
            TransportMelding = entity.TransportMelding;
            LevAdr2 = entity.LevAdr2;
            BestilltDato = entity.RequestDate; 
        }

        /// <summary>
        /// Creates a new empty instance of PurchaseOrderModel
        /// </summary>
        public PurchaseOrderModel()
        {
        }
    }
}
