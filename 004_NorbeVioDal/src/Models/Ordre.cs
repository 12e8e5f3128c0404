using System;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Parser;
using SQLite;

namespace NorbeVio.Dal.Models
{

    /// <summary>
    /// Order row stored by SQLite-net; members marked [Ignore] are computed views over the stored
    /// text and blob columns and are never written to the table themselves.
    /// </summary>
    public class Ordre : ISetDefaultValuesWhenNull
    {
        /// <summary>
        /// Defaults are applied in the constructor so that every new instance starts with no null
        /// text or blob columns. SQLite-net then sets each column property from the row, so a NULL
        /// read from the database can still overwrite a default; call SetDefaultValuesWhenNull
        /// again after loading if nulls must be avoided.
        /// </summary>
        public Ordre()
        {
            SetDefaultValuesWhenNull();
        }

        /// <summary>
        /// Replaces null with an empty string for every text column and with a zero-length array
        /// for every blob column. Values that are already set, including empty ones, are left
        /// alone, so calling this several times gives the same result. A new text or blob column
        /// added to the class needs a matching line here, or it can stay null.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (Ordrenummer == null) { Ordrenummer = string.Empty; }
            if (Arbeidssted == null) { Arbeidssted = string.Empty; }
            if (OrdreDato == null) { OrdreDato = string.Empty; }
            if (StartDato == null) { StartDato = string.Empty; }
            if (Melding == null) { Melding = string.Empty; }
            if (KundeNavn == null) { KundeNavn = string.Empty; }
            if (Kontakt == null) { Kontakt = string.Empty; }
            if (Adresse1 == null) { Adresse1 = string.Empty; }
            if (Adresse2 == null) { Adresse2 = string.Empty; }
            if (Postnr == null) { Postnr = string.Empty; }
            if (Poststed == null) { Poststed = string.Empty; }
            if (Telefon1 == null) { Telefon1 = string.Empty; }
            if (Telefon2 == null) { Telefon2 = string.Empty; }
            if (KundeKategori == null) { KundeKategori = string.Empty; }
            if (SignaturDato == null) { SignaturDato = string.Empty; }
            if (SignaturDatoKunde == null) { SignaturDatoKunde = string.Empty; }
            if (SluttKommentar == null) { SluttKommentar = string.Empty; }
            if (FerdigDato == null) { FerdigDato = string.Empty; }
            if (DeltMelding == null) { DeltMelding = string.Empty; }
            if (Std_KB1 == null) { Std_KB1 = string.Empty; }
            if (Std_KB2 == null) { Std_KB2 = string.Empty; }
            if (Std_Fase == null) { Std_Fase = string.Empty; }
            if (NavnHovedansvarlig == null) { NavnHovedansvarlig = string.Empty; }
            if (Komm1 == null) { Komm1 = string.Empty; }
            if (ContactEmail == null) { ContactEmail = string.Empty; }
            if (Land == null) { Land = string.Empty; }
            if (ArbLand == null) { ArbLand = string.Empty; }
            if (Adresse3 == null) { Adresse3 = string.Empty; }
            if (Adresse4 == null) { Adresse4 = string.Empty; }
            if (ArbAdresse3 == null) { ArbAdresse3 = string.Empty; }
            if (ArbAdresse4 == null) { ArbAdresse4 = string.Empty; }
            if (SignaturNavnKunde == null) { SignaturNavnKunde = string.Empty; }
            if (OrgNummer == null) { OrgNummer = string.Empty; }
            if (Hovedordre == null) { Hovedordre = string.Empty; }
            if (Kunderef == null) { Kunderef = string.Empty; }
            if (NyeKB1 == null) { NyeKB1 = string.Empty; }
            if (NyeKB2 == null) { NyeKB2 = string.Empty; }
            if (NyeKB3 == null) { NyeKB3 = string.Empty; }
            if (NyeDeltagere == null) { NyeDeltagere = string.Empty; }
            if (AdresseNavn == null) { AdresseNavn = string.Empty; }
            if (ArbAdresseNavn == null) { ArbAdresseNavn = string.Empty; }
            if (Rekvisisjon == null) { Rekvisisjon = string.Empty; }
            if (ePostAdresse == null) { ePostAdresse = string.Empty; }
            if (LabelKBHeading == null) { LabelKBHeading = string.Empty; }
            if (LabelKB1 == null) { LabelKB1 = string.Empty; }
            if (LabelKB2 == null) { LabelKB2 = string.Empty; }
            if (LabelFase == null) { LabelFase = string.Empty; }
            if (KundeKommentar == null) { KundeKommentar = string.Empty; }
            if (KundeIdBaksystem == null) { KundeIdBaksystem = string.Empty; }
            if (AndreDeltagere == null) { AndreDeltagere = string.Empty; }
            if (ArbAdresse2 == null) { ArbAdresse2 = string.Empty; }
            if (ArbPostnr == null) { ArbPostnr = string.Empty; }
            if (ArbPoststed == null) { ArbPoststed = string.Empty; }
            if (DokumentTekst1 == null) { DokumentTekst1 = string.Empty; }
            if (DokumentTekst2 == null) { DokumentTekst2 = string.Empty; }
            if (DokumentTekst3 == null) { DokumentTekst3 = string.Empty; }
            if (GateNummer == null) { GateNummer = string.Empty; }
            if (ArbGateNummer == null) { ArbGateNummer = string.Empty; }
            if (DatoEndretArbeidssted == null) { DatoEndretArbeidssted = string.Empty; }
            if (DatoEndretKunderef == null) { DatoEndretKunderef = string.Empty; }
            if (ReellStartDatoDeltager == null) { ReellStartDatoDeltager = string.Empty; }
            if (DateFirstSyncToPDA == null) { DateFirstSyncToPDA = string.Empty; }
            if (CustomerDefectDescription == null) { CustomerDefectDescription = string.Empty; }
            if (C2_KundeIdBaksystem == null) { C2_KundeIdBaksystem = string.Empty; }
            if (C2_KundeKommentar == null) { C2_KundeKommentar = string.Empty; }
            if (C2_OrgNummer == null) { C2_OrgNummer = string.Empty; }
            if (C2_KundeNavn == null) { C2_KundeNavn = string.Empty; }
            if (C2_Kontakt == null) { C2_Kontakt = string.Empty; }
            if (C2_Telefon1 == null) { C2_Telefon1 = string.Empty; }
            if (C2_Telefon2 == null) { C2_Telefon2 = string.Empty; }
            if (C2_ePostAdresse == null) { C2_ePostAdresse = string.Empty; }
            if (C2_AdresseNavn == null) { C2_AdresseNavn = string.Empty; }
            if (C2_Adresse1 == null) { C2_Adresse1 = string.Empty; }
            if (C2_Gatenummer == null) { C2_Gatenummer = string.Empty; }
            if (C2_Adresse2 == null) { C2_Adresse2 = string.Empty; }
            if (C2_PostNr == null) { C2_PostNr = string.Empty; }
            if (C2_Poststed == null) { C2_Poststed = string.Empty; }
            if (C2_Adresse3 == null) { C2_Adresse3 = string.Empty; }
            if (C2_Adresse4 == null) { C2_Adresse4 = string.Empty; }
            if (C2_Land == null) { C2_Land = string.Empty; }
            if (C2_KundeKategori == null) { C2_KundeKategori = string.Empty; }
            if (Temp == null) { Temp = string.Empty; }
            if (PreSlackDate == null) { PreSlackDate = string.Empty; }
            if (PostSlackDate == null) { PostSlackDate = string.Empty; }
            if (OrderName == null) { OrderName = string.Empty; }
            if (ActualFinishDate == null) { ActualFinishDate = string.Empty; }


            // Blob columns get an empty array rather than null, so code reading Length or passing
            // the array on does not have to check for null first. The grouping getters read
            // VerdierKB1, VerdierKB2 and VerdierFase, which this keeps non-null after the method
            // has run.
            if (Signatur == null) { Signatur = new byte[0]; }
            if (SignaturKunde == null) { SignaturKunde = new byte[0]; }
            if (Kart == null) { Kart = new byte[0]; }
            if (VerdierKB1 == null) { VerdierKB1 = new byte[0]; }
            if (VerdierKB2 == null) { VerdierKB2 = new byte[0]; }
            if (VerdierFase == null) { VerdierFase = new byte[0]; }

        }

        
        #region COMPUTED_PROPERTIES

        /// <summary>
        /// De to datetimeformatene med hhmm eller hhmmss gir nå riktig kulturtilpasset tidsformat.
        /// De med bare kortdatoformat gir riktig kulturtilpasset datoformat.
        /// </summary>
        [Ignore]
        public DateTime? SignatureDateUser
        {
            // An empty SignaturDato, which is the default, is handed to
            // DateHelper.GetNullableDateTime as it stands. Setting null is handed to
            // GetDbDateTimeString in the same way, so the stored text for "no date" is whatever
            // that helper returns for null.
            get { return DateHelper.GetNullableDateTime(SignaturDato); }
            set { SignaturDato = DateHelper.GetDbDateTimeString(value, false); }
        }

        /// <summary>
        /// Same pattern as SignatureDateUser: the typed value is parsed from and written back to
        /// the SignaturDatoKunde text column on each access, with nothing cached.
        /// </summary>
        [Ignore]
        public DateTime? SignatureDateCustomer
        {
            get { return DateHelper.GetNullableDateTime(SignaturDatoKunde); }
            set { SignaturDatoKunde = DateHelper.GetDbDateTimeString(value, false); }
        }

        /// <summary>
        /// Typed view over OrdreDato. Because each read parses the text again, a changed OrdreDato
        /// shows up here at once, and a write here replaces the stored text.
        /// </summary>
        [Ignore]
        public DateTime? OrderDate
        {
            get { return DateHelper.GetNullableDateTime(OrdreDato); }
            set { OrdreDato = DateHelper.GetDbDateTimeString(value, false); }
        }

        /// <summary>
        /// Preferred access to StartDato, which is marked obsolete in favour of this property.
        /// </summary>
        [Ignore]
        public DateTime? StartDate
        {
            get { return DateHelper.GetNullableDateTime(StartDato); }
            set { StartDato = DateHelper.GetDbDateTimeString(value, false); }
        }

        /// <summary>
        /// Preferred access to FerdigDato, which is marked obsolete in favour of this property.
        /// </summary>
        [Ignore]
        public DateTime? FinishDate
        {
            get { return DateHelper.GetNullableDateTime(FerdigDato); }
            set { FerdigDato = DateHelper.GetDbDateTimeString(value, false); }
        }

        /// <summary>
        /// Typed view over ReellStartDatoDeltager, with the same read-parse and write-format rules
        /// as the other date properties.
        /// </summary>
        [Ignore]
        public DateTime? RealStartDate
        {
            get { return DateHelper.GetNullableDateTime(ReellStartDatoDeltager); }
            set { ReellStartDatoDeltager = DateHelper.GetDbDateTimeString(value, false); }
        }

        /// <summary>
        /// Fixed values for grouping 1 come from the VerdierKB1 blob. The getter decodes the blob
        /// on every read and returns a new collection, so changing the returned items does not
        /// change the stored blob; assign a new collection to store a change.
        /// </summary>
        [Ignore]
        public IReadOnlyCollection<GroupingValue> FixedGrouping1Values
        {
            // When VerdierKB1 is empty, which is its default, the getter passes the empty array to
            // BlobHelper.GetGroupingsValues as it stands.
            get { return BlobHelper.GetGroupingsValues(VerdierKB1); }
            set { VerdierKB1 = BlobHelper.GroupingsValuesToByteArray(value); }
        }

        /// <summary>
        /// Same as FixedGrouping1Values, but backed by the VerdierKB2 blob.
        /// </summary>
        [Ignore]
        public IReadOnlyCollection<GroupingValue> FixedGrouping2Values
        {
            get { return BlobHelper.GetGroupingsValues(VerdierKB2); }
            set { VerdierKB2 = BlobHelper.GroupingsValuesToByteArray(value); }
        }

        /// <summary>
        /// The third grouping is stored in the VerdierFase column, so "3" in this name matches the
        /// phase column, Fase and Std_Fase.
        /// </summary>
        [Ignore]
        public IReadOnlyCollection<GroupingValue> FixedGrouping3Values
        {
            get { return BlobHelper.GetGroupingsValues(VerdierFase); }
            set { VerdierFase = BlobHelper.GroupingsValuesToByteArray(value); }
        }

        /// <summary>
        /// Read-only merge of the fixed values from the blob with the values from the editable text
        /// field. Union drops duplicates using GroupingValue's equality, and the fixed values come
        /// first in the result. Assign to FixedGrouping1Values or EditableGrouping1Values instead,
        /// since nothing can be set here.
        /// </summary>
        [Ignore]
        public IReadOnlyCollection<GroupingValue> Grouping1Values
        {
            // Both sources are decoded again on every read, and ToList takes a snapshot, so later
            // edits to either field do not reach a list that has already been returned.
            get { return FixedGrouping1Values.Union(EditableGrouping1Values).ToList(); }
        }

        /// <summary>
        /// Same merge as Grouping1Values, over VerdierKB2 and NyeKB2.
        /// </summary>
        [Ignore]
        public IReadOnlyCollection<GroupingValue> Grouping2Values
        {
            get { return FixedGrouping2Values.Union(EditableGrouping2Values).ToList(); }
        }

        /// <summary>
        /// Same merge as Grouping1Values, over VerdierFase and NyeKB3.
        /// </summary>
        [Ignore]
        public IReadOnlyCollection<GroupingValue> Grouping3Values
        {
            get { return FixedGrouping3Values.Union(EditableGrouping3Values).ToList(); }
        }

        /// <summary>
        /// Editable values are kept as text in NyeKB1 rather than in a blob. Reading goes through
        /// the same GetGroupingsValues name as the blob views, and writing goes through
        /// GroupingsValuesToString.
        /// </summary>
        [Ignore]
        public IReadOnlyCollection<GroupingValue> EditableGrouping1Values
        {
            // A string is passed here, not a byte array, so this calls a different
            // GetGroupingsValues overload from the fixed views.
            get { return BlobHelper.GetGroupingsValues(NyeKB1); }
            set { NyeKB1 = BlobHelper.GroupingsValuesToString(value); }
        }

        /// <summary>
        /// Same as EditableGrouping1Values, backed by NyeKB2.
        /// </summary>
        [Ignore]
        public IReadOnlyCollection<GroupingValue> EditableGrouping2Values
        {
            get { return BlobHelper.GetGroupingsValues(NyeKB2); }
            set { NyeKB2 = BlobHelper.GroupingsValuesToString(value); }
        }

        /// <summary>
        /// Same as EditableGrouping1Values, backed by NyeKB3. NyeKB3 pairs with VerdierFase in
        /// Grouping3Values.
        /// </summary>
        [Ignore]
        public IReadOnlyCollection<GroupingValue> EditableGrouping3Values
        {
            get { return BlobHelper.GetGroupingsValues(NyeKB3); }
            set { NyeKB3 = BlobHelper.GroupingsValuesToString(value); }
        }

        /// <summary>
        /// 0: Ulest
        /// 1: Lest
        /// </summary>
        [Ignore]
        public OrderLest OrderLest
        {
            // The int is cast straight to the enum, so a stored number with no matching OrderLest
            // member still comes back as that raw value; no range check is done.
            get { return (OrderLest)Lest; }
            set { Lest = (int)value; }
        }

        /// <summary>
        /// AndreDeltagere-feltet er et eget formatert felt med data om alle deltagere utenom hoveddeltakeren.
        /// </summary>
        [Ignore]
        public List<OrderParticipant> OtherParticipants
        {
            // The participant text in AndreDeltagere is parsed again on every read, and a new list
            // is returned each time. Adding to or removing from the returned list does not change
            // the order; assign the whole list back to store a change.
            get { return OrderParticipantsParser.ParseFromString(AndreDeltagere); }
            set { AndreDeltagere = OrderParticipantsParser.GetStringValue(value); }
        }

        /// <summary>
        /// NyeDeltagere-feltet er et eget formatert felt med data om alle deltagere som blir lagt til av Playeren.
        /// </summary>
        [Ignore]
        public List<OrderParticipant> NewParticipants
        {
            // Same rule as OtherParticipants: changes only take effect when the list is assigned
            // back to NewParticipants.
            get { return OrderParticipantsParser.ParseFromString(NyeDeltagere); }
            set { NyeDeltagere = OrderParticipantsParser.GetStringValue(value); }
        }

        /// <summary>
        /// NavnHovedansvarlig-feltet er et eget formatert felt med data om hoveddeltakeren.
        /// </summary>
        [Ignore]
        public OrderMainParticipant MainParticipant
        {
            // The main participant is kept apart from the other participant lists, in the
            // NavnHovedansvarlig text. Code below treats null from the parser as "no main
            // participant".
            get { return OrderMainParticipantParser.ParseFromString(NavnHovedansvarlig); }
            set { NavnHovedansvarlig = OrderMainParticipantParser.GetStringValue(value); }
        }

        /// <summary>
        /// Includes all participants except main participant.
        /// For getting all participants you need to ask the property MainParticipant as well.
        /// </summary>
        [Ignore]
        public List<OrderParticipant> AllParticipants
        {
            // Reading this parses both participant fields. Old participants come first and added
            // ones after, and duplicates are not removed.
            get
            {
                var participants = new List<OrderParticipant>();
                participants.AddRange(OtherParticipants);
                participants.AddRange(NewParticipants);
                return participants;
            }
        }

        [Ignore]
        public int OverallParticipantsCount
        {
            get
            {
                // Counts the main participant as 1 only when it parses to non-null. Example: 2
                // other participants, 1 new and a main participant gives 2 + 1 + 1 = 4. This is
                // worked out from the text and is not taken from the stored AntDeltagere column.
                return (OtherParticipants.Count + NewParticipants.Count) + (MainParticipant == null ? 0 : 1);
            }
        }

        /// <summary>
        /// Used to properly show Kontoret on calendar.
        /// </summary>
        [Ignore]
        public bool PlannedAtOffice => IdOrdre < 0 &&
                                        !Hovedeier &&
                                        MainParticipant == null &&
                                        NewParticipants.Count == 0;

        /// <summary>
        /// Typed view over DatoEndretKunderef, with the same read-parse and write-format rules as
        /// the other date properties.
        /// </summary>
        [Ignore]
        public DateTime? CustomerReferenceDate
        {
            get { return DateHelper.GetNullableDateTime(DatoEndretKunderef); }
            set { DatoEndretKunderef = DateHelper.GetDbDateTimeString(value, false); }
        }


        /// <summary>
        /// Typed view over DatoEndretArbeidssted, with the same read-parse and write-format rules
        /// as the other date properties.
        /// </summary>
        [Ignore]
        public DateTime? WorkLocationChanged
        {
            get { return DateHelper.GetNullableDateTime(DatoEndretArbeidssted); }
            set { DatoEndretArbeidssted = DateHelper.GetDbDateTimeString(value, false); }
        }

        /// <summary>
        /// Typed view over ActualFinishDate. It has its own name because ActualFinishDate is
        /// already the name of the raw text column.
        /// </summary>
        [Ignore]
        public DateTime? ActualFinishDateConverted
        {
            get { return DateHelper.GetNullableDateTime(ActualFinishDate); }
            set { ActualFinishDate = DateHelper.GetDbDateTimeString(value, false); }
        }

        #endregion

        /// <summary>
        /// IdWindows in existing Handyman databases
        /// </summary>
        
        [PrimaryKey]
        public int IdOrdre { get; set; }
        /// <summary>
        /// [Desimal] Company Id. The company of the pda. Each customer has its own company id. (Variable)
        /// </summary>
        public int IdAns { get; set; }
        /// <summary>
        /// [Char] State of the order. Ie: Waiting = Y or Closed = S or ... (Variable)
        /// 
        /// </summary>
        public OrderStatus Tilstand { get; set; }
        /// <summary>
        /// [Tekst(20)] Order number. Shows in player and order-dispatch. (Variable)
        /// 
        /// </summary>
        [MaxLength(20)]
        public string Ordrenummer { get; set; }
        /// <summary>
        /// [YesNo] Whether the Player is the main holder of the order. (Variable)
        /// 
        /// </summary>
        public bool Hovedeier { get; set; }
        /// <summary>
        /// [Desimal] Whether the order should close when finished at the PDA, or if rework should be added. Value can be 1 (Close) or 2 (Rework)
        /// </summary>
        public int FerdigKryss { get; set; }
        /// <summary>
        /// [Tekst(40)] Street address of the working place (Variable)
        /// </summary>
        [MaxLength(40)]
        public string Arbeidssted { get; set; }
        /// <summary>
        /// [DateTime] Date and time when the order was registrered by the office. This date/time updates every time the order is saved. (Variable)
        /// 
        /// </summary>
        [MaxLength(255)]
        public string OrdreDato { get; set; }
        /// <summary>
        /// Raw text column for the start date. Read and write it through StartDate so the text
        /// stays in the format DateHelper uses.
        /// </summary>
        [Obsolete("Use StartDate")]
        [MaxLength(255)]
        public string StartDato { get; set; }
        /// <summary>
        /// [YesNo] Whether the order is a type tilbud (estimat). (Variable)
        /// </summary>
        public int Anbud { get; set; }
        /// <summary>
        /// [YesNo] Whether the order is a type Fastpris (Fixedprice). (Variable)
        /// </summary>
        public int Fastpris { get; set; }
        /// <summary>
        /// [char] Whether the order has an active KB1 field in the PDA. (Variable)
        /// </summary>
        public bool KB1 { get; set; }
        /// <summary>
        /// [char] Whether the order has an active KB2 field in the PDA. (Variable)
        /// </summary>
        public bool KB2 { get; set; }
        /// <summary>
        /// [Desimal] Whether the order has an active fase field in the PDA. (Variable)
        /// </summary>
        public int Fase { get; set; }
        /// <summary>
        /// [Tekst(8192)] The message entered by the office. The message from the customer. (Variable)
        /// </summary>
        [MaxLength(8192)]
        public string Melding { get; set; }
        /// <summary>
        /// [Desimal] Customer id from the customer register in Handyman. (Variable)
        /// </summary>
        public int KundeNummer { get; set; }
        /// <summary>
        /// Customer name. It has the same length limit as C2_KundeNavn for the second customer.
        /// </summary>
        [MaxLength(40)]
        public string KundeNavn { get; set; }
        /// <summary>
        /// [Tekst] Contact person at the customer of this order.
        /// </summary>
        [MaxLength(40)]
        public string Kontakt { get; set; }
        /// <summary>
        /// [Tekst(40)] Street address at the customer. 
        /// </summary>
        [MaxLength(40)]
        public string Adresse1 { get; set; }
        /// <summary>
        /// [Tekst(40)] Second street address adress / box address.
        /// 
        /// </summary>
        [MaxLength(40)]
        public string Adresse2 { get; set; }
        /// <summary>
        /// [Tekst(10)] Postcode.
        /// 
        /// </summary>
        [MaxLength(10)]
        public string Postnr { get; set; }
        /// <summary>
        /// [Tekst(30)] Postal address.
        /// 
        /// </summary>
        [MaxLength(30)]
        public string Poststed { get; set; }
        /// <summary>
        /// [Tekst(20)] Telefon 1.
        /// 
        /// </summary>
        [MaxLength(20)]
        public string Telefon1 { get; set; }
        /// <summary>
        /// [Tekst(20)] Telefon 2.
        /// 
        /// </summary>
        [MaxLength(20)]
        public string Telefon2 { get; set; }
        /// <summary>
        /// [Tekst(255)] Customer type.
        /// 
        /// </summary>
        [MaxLength(255)]
        public string KundeKategori { get; set; }
        /// <summary>
        /// [Desimal] (Variable)
        /// </summary>
        public int TimelisteOppdatert { get; set; }
        /// <summary>
        /// [Desimal] reads or not - 1 = read. (Variable)
        /// </summary>
        public int Lest { get; set; }
        /// <summary>
        /// [Tekst(30)] Date and time where the user entered the signature.
        /// 
        /// </summary>
        [MaxLength(255)]
        public string SignaturDato { get; set; }
        /// <summary>
        /// [Tekst(30)] Date and time where the customer entered the signature.
        /// 
        /// </summary>
        [MaxLength(255)]
        public string SignaturDatoKunde { get; set; }
        /// <summary>
        /// [Tekst(8192)] Final comment after the work is done and the order is closed (ready = S). Ie. parts used, keys, other feedback. (Variable)
        /// 
        /// </summary>
        [MaxLength(8192)]
        public string SluttKommentar { get; set; }
        /// <summary>
        /// [Desimal] Number of participants. (Variable)
        /// 
        /// </summary>
        public int AntDeltagere { get; set; }
        /// <summary>
        /// Raw text column for the finish date. Read and write it through FinishDate.
        /// </summary>
        [Obsolete("Use FinishDate")]
        [MaxLength(255)]
        public string FerdigDato { get; set; }
        /// <summary>
        /// [Desimal] The estimate. (Variable)
        /// </summary>
        public int EstimatAntallTimer { get; set; }
        /// <summary>
        /// [Tekst(255)] Field contactperson. Not used (Original description: Delt melding. "Disse kundene trenger en spesiell melding for å slå sammen flere serie-ordrer"). (Variable)
        /// 
        /// </summary>
        [MaxLength(255)]
        public string DeltMelding { get; set; }
        /// <summary>
        /// [Tekst(20)] Value grouping 1 - standard value. (Variable)
        /// </summary>
        [MaxLength(20)]
        public string Std_KB1 { get; set; }
        /// <summary>
        /// [Tekst(20)] Value grouping 2 - standard value. (Variable)
        /// 
        /// </summary>
        [MaxLength(20)]
        public string Std_KB2 { get; set; }
        /// <summary>
        /// [Tekst(20)] Phase. (Variable)
        /// 
        /// </summary>
        [MaxLength(20)]
        public string Std_Fase { get; set; }
        /// <summary>
        /// [Desimal] Whether the order has a new document. (Variable)
        /// 
        /// </summary>
        public int Dokumentinfo { get; set; }
        /// <summary>
        /// [Desimal] Employee id of the responsible person. The player 'HMS' has id = 1
        /// </summary>
        public int Saksbehandler { get; set; }
        /// <summary>
        /// [Desimal] Priority. 1 = Normal, 2 = Urgent, 3 = Emergency. (Variable)
        /// 
        /// </summary>
        public int Prioritet { get; set; }
        /// <summary>
        /// [Desimal] Decides how much is to be shown during customer signature. 0 = No signature, 1 = Show work time, 2 = Show work time and discount, 3 = Show time, discount and spare parts.
        /// </summary>
        public int FR_SluttkontrollType { get; set; }
        /// <summary>
        /// [Tekst(8192)] Names of all the participants on this jobb. Seperated by a comma. The names will show under "Deltagere" on the frontpage of the hm-pda project. (Variable)
        /// 
        /// </summary>
        [MaxLength(8192)]
        public string NavnHovedansvarlig { get; set; }
        /// <summary>
        /// [Desimal/YesNo] Field is questionTrengs ekstrautstyr på arbeidsstedet 2. -1 = Ja/Ikke tom/Desimal. 0 = Tom. (Variable)
        /// 
        /// </summary>
        [MaxLength(8192)]
        public int Spm1 { get; set; }
        /// <summary>
        /// [Desimal] Whether an order has been rejected or not. Rejected order = 1. (Variable)
        /// 
        /// </summary>
        public int ReasonToReject { get; set; }
        /// <summary>
        /// [Desimal] Reason to reject order. (Variable)
        /// 
        /// </summary>
        public int KundeSignaturNoneReason { get; set; }
        /// <summary>
        /// [Desimal] Type on orders. See grID_OrderType on frontpage and see OrderType enum.
        /// </summary>
        public OrderType OrdreType { get; set; }
        /// <summary>
        /// [YesNo] Whether the order is shown in the calendar or not. (Variable)
        /// 
        /// </summary>
        public bool ShowIncalendar { get; set; }
        /// <summary>
        /// [Desimal] Order type. (Variable)
        /// 
        /// </summary>
        public int OrdreKategori { get; set; }
        /// <summary>
        /// [YesNo] Identifies whether a customer is a business customer or a T-customer. (Variable)
        /// </summary>
        public bool Firmakunde { get; set; }
        /// <summary>
        /// [Desimal] Sets registered colour for orders of type 99 / grength Palett' on the frontpage of the hm pda project.
        /// 
        /// </summary>
        public int OrdreKategori_999 { get; set; }
        /// <summary>
        /// [Desimal] To see the latest time the value in grouping 1 was entered, this value gets the value of the entry. (Variable)
        /// 
        /// </summary>
        public int KB1_Endret { get; set; }
        /// <summary>
        /// [Desimal] To see the latest time the value in grouping 2 was entered, this value gets the value of the entry. (Variable)
        /// 
        /// </summary>
        public int KB2_Endret { get; set; }
        /// <summary>
        /// Plays the same role for grouping 3 as KB1_Endret and KB2_Endret do for groupings 1 and
        /// 2.
        /// </summary>
        public int KB3_Endret { get; set; }
        public bool LagLedigOrdre { get; set; }
        /// <summary>
        /// [Boolean] Used in Rekvisisjons-functionality of Handyman 10
        /// </summary>
        public bool LagOrdrebekreftelse { get; set; }
        /// <summary>
        /// [Desimal] The sequence number of the order on the route. (Variable)
        /// </summary>
        public int RuteSekvens { get; set; }
        /// <summary>
        /// [Desimal] Latitude. 0 not set. Gis Coordinate * 100 000
        /// </summary>
        public int Latitude { get; set; }
        /// <summary>
        /// [Desimal] Longitude. 0 not set. Gis Coordinate * 100 000
        /// </summary>
        public int Longitude { get; set; }
        /// <summary>
        /// [Desimal] Latitude for the work location address. 0 = not set. Gis Coordinate * 100 000
        /// </summary>
        public int ArbLatitude { get; set; }
        /// <summary>
        /// [Desimal] Longitude for the work location address. 0 = not set. Gis Coordinate * 100 000
        /// </summary>
        public int ArbLongitude { get; set; }
        public int FR_Avdeling { get; set; }
        public int DatoFraDeltager { get; set; }
        public int OrdreKategori_0 { get; set; }
        /// <summary>
        /// [YesNo] If it IS an open order. Check frontpage. (Variable)
        /// </summary>
        public bool Ledig { get; set; }
        public int Kategori { get; set; }
        public int Elementer { get; set; }
        public int KartBredde { get; set; }
        /// <summary>
        /// (Variable)
        /// </summary>
        [MaxLength(8192)]
        public string Komm1 { get; set; }
        /// <summary>
        /// [Tekst(255)] Field contactperson. (Variable)
        /// </summary>
        [MaxLength(255)]
        public string ContactEmail { get; set; }
        /// <summary>
        /// [Tekst(5)] Norway and Sweden (NO / SE)
        /// </summary>
        [MaxLength(5)]
        public string Land { get; set; }
        /// <summary>
        /// [Tekst(5)] Work location country - Norway and Sweden (NO / SE).
        /// </summary>
        [MaxLength(5)]
        public string ArbLand { get; set; }
        /// <summary>
        /// [Tekst(50)] Third line street address.
        /// 
        /// </summary>
        [MaxLength(50)]
        public string Adresse3 { get; set; }
        /// <summary>
        /// [Tekst(50)] Fourth line street address.
        /// 
        /// </summary>
        [MaxLength(50)]
        public string Adresse4 { get; set; }
        /// <summary>
        /// [Tekst(50)] Third line work location address.
        /// 
        /// </summary>
        [MaxLength(50)]
        public string ArbAdresse3 { get; set; }
        /// <summary>
        /// [Tekst(50)] Fourth line work location address.
        /// </summary>
        [MaxLength(50)]
        public string ArbAdresse4 { get; set; }
        /// <summary>
        /// [Tekst(255)] Name of signatory on customer side.
        /// </summary>
        [MaxLength(255)]
        public string SignaturNavnKunde { get; set; }
        /// <summary>
        /// [Tekst(50)] Organization number for the customer.
        /// </summary>
        [MaxLength(50)]
        public string OrgNummer { get; set; }
        /// <summary>
        /// (Variable)
        /// </summary>
        [MaxLength(50)]
        public string Hovedordre { get; set; }
        /// <summary>
        /// (Variable)
        /// </summary>
        [MaxLength(50)]
        public string Kunderef { get; set; }
        /// <summary>
        /// Raw text behind EditableGrouping1Values. Writing it directly skips
        /// GroupingsValuesToString, so the text must already be in the form the parser reads back.
        /// </summary>
        [Obsolete("Use EditableGrouping1Values.")]
        [MaxLength(8192)]
        public string NyeKB1 { get; set; }
        /// <summary>
        /// Raw text behind EditableGrouping2Values, with the same rule as NyeKB1.
        /// </summary>
        [Obsolete("Use EditableGrouping2Values.")]
        [MaxLength(8192)]
        public string NyeKB2 { get; set; }
        /// <summary>
        /// Raw text behind EditableGrouping3Values, with the same rule as NyeKB1.
        /// </summary>
        [Obsolete("Use EditableGrouping3Values.")]
        [MaxLength(8192)]
        public string NyeKB3 { get; set; }
        /// <summary>
        /// (Variable)
        /// </summary>
        [MaxLength(8192)]
        public string NyeDeltagere { get; set; }
        /// <summary>
        /// MaxLength 60 here matches ArbAdresseNavn and C2_AdresseNavn.
        /// </summary>
        [MaxLength(60)]
        public string AdresseNavn { get; set; }
        [MaxLength(60)]
        public string ArbAdresseNavn { get; set; }
        /// <summary>
        /// (Variable)
        /// </summary>
        [MaxLength(50)]
        public string Rekvisisjon { get; set; }
        /// <summary>
        /// (Variable) Email address - for triggering order confirmation (ordrebekreftelse) [Tekst(255)])
        /// </summary>
        [MaxLength(255)]
        public string ePostAdresse { get; set; }
        /// <summary>
        /// [Tekst(30)] Field heading for value grouping.
        /// </summary>
        [Column("Label_KB_Heading")]
        [MaxLength(30)]
        public string LabelKBHeading { get; set; }
        /// <summary>
        /// [Tekst(30)] Field description for value grouping.
        /// 
        /// </summary>
        [Column("Label_KB1")]
        [MaxLength(30)]
        public string LabelKB1 { get; set; }
        /// <summary>
        /// [Tekst(30)] Field description for value grouping.
        /// 
        /// </summary>
        [Column("Label_KB2")]
        [MaxLength(30)]
        public string LabelKB2 { get; set; }
        /// <summary>
        /// [Tekst(30)] Field description for phase.
        /// 
        /// </summary>
        [Column("Label_Fase")]
        [MaxLength(30)]
        public string LabelFase { get; set; }
        /// <summary>
        /// [Tekst(8192)] Comments to input when a signature is needed from the user.
        /// 
        /// </summary>
        [MaxLength(8192)]
        public string KundeKommentar { get; set; }
        /// <summary>
        /// [Blob] Image of signature entered by user.
        /// 
        /// </summary>
        public byte[] Signatur { get; set; }
        /// <summary>
        /// [Blob] Image of signature entered by customer.
        /// 
        /// </summary>
        public byte[] SignaturKunde { get; set; }
        /// <summary>
        /// [YesNo] Whether res. Check frontpage for the colour if an input is needed or not. caught in KB1 (if set to 1). Clears every session. (Variable)
        /// 
        /// </summary>
        public bool KBInputKreves { get; set; }
        /// <summary>
        /// [Tekst(20)] The customerId of the customer in the player. Will not always be set. (Variable)
        /// </summary>
        [MaxLength(20)]
        public string KundeIdBaksystem { get; set; }
        /// <summary>
        /// [Tekst()] Field data about all the participants except main in participant. (Variable)
        /// </summary>
        [MaxLength(8192)]
        public string AndreDeltagere { get; set; }
        /// <summary>
        /// [Blob] Map. (Variable)
        /// 
        /// </summary>
        public byte[] Kart { get; set; }
        /// <summary>
        /// [Tekst(40)] Second line work location address.
        /// 
        /// </summary>
        [MaxLength(40)]
        public string ArbAdresse2 { get; set; }
        /// <summary>
        /// [Tekst(10)] Postcode.
        /// 
        /// </summary>
        [MaxLength(10)]
        public string ArbPostnr { get; set; }
        /// <summary>
        /// [Tekst(30)] Postal address.
        /// 
        /// </summary>
        [MaxLength(30)]
        public string ArbPoststed { get; set; }
        /// <summary>
        /// [Tekst(255)] Document text 1.
        /// </summary>
        [MaxLength(255)]
        public string DokumentTekst1 { get; set; }
        /// <summary>
        /// [Tekst(255)] Document text 2.
        /// 
        /// </summary>
        [MaxLength(255)]
        public string DokumentTekst2 { get; set; }
        /// <summary>
        /// [Tekst(255)] Document text 3.
        /// 
        /// </summary>
        [MaxLength(255)]
        public string DokumentTekst3 { get; set; }
        /// <summary>
        /// [Tekst(10)] House number at customer.
        /// 
        /// </summary>
        [MaxLength(10)]
        public string GateNummer { get; set; }
        /// <summary>
        /// [Tekst(10)] House number at the work location.
        /// </summary>
        [MaxLength(10)]
        public string ArbGateNummer { get; set; }
        /// <summary>
        /// [Blob] Values grouping 1. (Variable). In the new middleware version 100 of the Handyman API endpoints, this has been replaced with an within this middleware-project defined binary format.
        /// 
        /// </summary>
        [Column("Verdier_KB1")]
        [Obsolete("Use FixedGrouping1Values")]
        public byte[] VerdierKB1 { get; set; }
        /// <summary>
        /// [Blob] Values grouping 2. (Variable). In the new middleware version 100 of the Handyman API endpoints, this has been replaced with an within this middleware-project defined binary format.
        /// 
        /// </summary>
        [Column("Verdier_KB2")]
        [Obsolete("Use FixedGrouping2Values")]
        public byte[] VerdierKB2 { get; set; }
        /// <summary>
        /// [Blob] Values phase. (Variable). In the new middleware version 100 of the Handyman API endpoints, this has been replaced with an within this middleware-project defined binary format.
        /// 
        /// </summary>
        [Column("Verdier_Fase")]
        [Obsolete("Use FixedGrouping3Values")]
        public byte[] VerdierFase { get; set; }
        /// <summary>
        /// [Tekst(30)] Date and time for the latest entry to the worklocation of the order.
        /// (Variable)
        /// </summary>
        [MaxLength(255)]
        public string DatoEndretArbeidssted { get; set; }
        /// <summary>
        /// [Tekst(30)] Date and time of the latest entry to the customerreference field. (Variable)
        /// </summary>
        [MaxLength(255)]
        public string DatoEndretKunderef { get; set; }
        /// <summary>
        /// [DateTime] Real start date for this participant. Used for calculating the real start date for the order. (Variable)
        /// </summary>
        [MaxLength(255)]
        public string ReellStartDatoDeltager { get; set; }
        /// <summary>
        /// [Tekst(30)] Date and time that the order was synchronized to the PDA the first time.
        /// 
        /// </summary>
        [MaxLength(255)]
        public string DateFirstSyncToPDA { get; set; }
        /// <summary>
        /// [Desimal/enums] Whether if the customer signature field should be locked or not. -1 = No, 0 = Not set (Ask employe). 1 = Yes
        /// 
        /// </summary>
        public CustomerSignatureLockDecision KundeSigLaasCheckboxOn { get; set; }
        /// <summary>
        /// [Boolean] Whether the order should have a different colour on the calendar. (Variable)
        /// </summary>
        public bool RushOrder { get; set; }
        /// <summary>
        /// [Tekst(8192)] The customers update to the error that the should be checked. (Variable)
        /// 
        /// </summary>
        [MaxLength(8192)]
        public string CustomerDefectDescription { get; set; }
        /// <summary>
        /// [Desimal] If cost type/code 1 should be active/shown by default.
        /// </summary>
        public int InvoiceCostTypeAdditions { get; set; }
        /// <summary>
        /// [Desimal] If cost type/code 2 should be active by default.
        /// </summary>
        public int InvoiceCostTypeChanges { get; set; }
        /// <summary>
        /// [Desimal] If cost type/code 3 should be active by default.
        /// </summary>
        public int InvoiceCostTypeRework { get; set; }
        /// <summary>
        /// [Desimal] If cost type/code 4 should be active by default.
        /// </summary>
        public int InvoiceCostTypeWarranty { get; set; }
        /// <summary>
        /// [Desimal] If cost type/code 5 should be active by default.
        /// </summary>
        public int InvoiceCostTypeAgreedWork { get; set; }
        /// <summary>
        /// [Desimal] InstallationsArt. Gets attribute from the customers item or from value selected by the user.
        /// </summary>
        [Column("FR_Installation")]
        public int FRInstallation { get; set; }
        /// <summary>
        /// [Desimal] FR_ServiceniveauInstallasjon. Gets attribute from the customers item or from value selected by the user.
        /// </summary>
        public int FR_InstallationServiceLevel { get; set; }
        /// <summary>
        /// [Desimal] FR_Feilarsak. Gets attribute from the customers item or from value selected by the user.
        /// </summary>
        [Column("FR_RepairCause")]
        public int FRRepairCause { get; set; }
        /// <summary>
        /// [Boolean] FraKunde. Finished but not signed. Used to make the order orange in the player.
        /// 
        /// </summary>
        public bool FinishedNotSigned { get; set; }
        /// <summary>
        /// [Boolean] Locks the users from being able to change the customer on the order.
        /// </summary>
        public bool SecondaryCustomerLocked { get; set; }
        /// <summary>
        /// Flag or reference for the second customer, whose details are stored in the C2_ columns
        /// below. Those columns repeat the main customer fields with the same length limits.
        /// </summary>
        public int FR_Customer2 { get; set; }
        /// <summary>
        /// Second-customer counterpart of KundeIdBaksystem, with the same 20-character limit.
        /// </summary>
        [MaxLength(20)]
        public string C2_KundeIdBaksystem { get; set; }
        /// <summary>
        /// Stored as an int, while the main customer's Firmakunde is a bool.
        /// </summary>
        public int C2_Firmakunde { get; set; }
        /// <summary>
        /// Limited to 255 here, while the main customer's KundeKommentar allows 8192.
        /// </summary>
        [MaxLength(255)]
        public string C2_KundeKommentar { get; set; }
        /// <summary>
        /// [Tekst(50)] Organization number for the customer.
        /// </summary>
        [MaxLength(50)]
        public string C2_OrgNummer { get; set; }
        /// <summary>
        /// Second-customer counterpart of KundeNavn, with the same 40-character limit.
        /// </summary>
        [MaxLength(40)]
        public string C2_KundeNavn { get; set; }
        /// <summary>
        /// [Tekst(40)] Contact person for the customer.
        /// </summary>
        [MaxLength(40)]
        public string C2_Kontakt { get; set; }
        /// <summary>
        /// [Tekst(20)] Phonenumber 1.
        /// </summary>
        [MaxLength(20)]
        public string C2_Telefon1 { get; set; }
        /// <summary>
        /// [Tekst(20)] Phonenumber 2.
        /// </summary>
        [MaxLength(20)]
        public string C2_Telefon2 { get; set; }
        /// <summary>
        /// [Tekst(255)] Email address of contact person for the customer. Used by some users working with customers without stationary computer access.
        /// </summary>
        [MaxLength(255)]
        public string C2_ePostAdresse { get; set; }
        /// <summary>
        /// [Tekst(60)] Address name.
        /// </summary>
        [MaxLength(60)]
        public string C2_AdresseNavn { get; set; }
        /// <summary>
        /// [Tekst(40)] Street address.
        /// </summary>
        [MaxLength(40)]
        public string C2_Adresse1 { get; set; }
        /// <summary>
        /// [Tekst(10)] House number.
        /// </summary>
        [MaxLength(10)]
        public string C2_Gatenummer { get; set; }
        /// <summary>
        /// [Tekst(40)] Second line letters box address.
        /// </summary>
        [MaxLength(40)]
        public string C2_Adresse2 { get; set; }
        /// <summary>
        /// [Tekst(10)] Post number.
        /// </summary>
        [MaxLength(10)]
        public string C2_PostNr { get; set; }
        /// <summary>
        /// [Tekst(30)] Postal address.
        /// </summary>
        [MaxLength(30)]
        public string C2_Poststed { get; set; }
        /// <summary>
        /// [Tekst(50)] Third line address on customer.
        /// </summary>
        [MaxLength(50)]
        public string C2_Adresse3 { get; set; }
        /// <summary>
        /// [Tekst(50)] Fourth line address on customer.
        /// 
        /// </summary>
        [MaxLength(50)]
        public string C2_Adresse4 { get; set; }
        /// <summary>
        /// [Tekst] Country code. NO = Norway and SE = Sweden
        /// </summary>
        [MaxLength(5)]
        public string C2_Land { get; set; }
        /// <summary>
        /// [Desimal] Latitude. Gis Coordinate * 100 000
        /// </summary>
        public int C2_Latitude { get; set; }
        /// <summary>
        /// [Desimal] Longitude. Gis Coordinate * 100 000
        /// </summary>
        public int C2_Longitude { get; set; }
        /// <summary>
        /// [Tekst(255)] Customer type.
        /// </summary>
        [MaxLength(255)]
        public string C2_KundeKategori { get; set; }
        /// <summary>
        /// [Tekst(8192)] Used by some users to filter information.
        /// </summary>
        [MaxLength(8192)]
        public string Temp { get; set; }
        /// <summary>
        /// [Desimal] Linking to the contract in the frontoffice if one is active.
        /// </summary>
        public int FR_Contract { get; set; }
        /// <summary>
        /// [DateTime] Date and time of pre-slack or null / 0 if none.
        /// </summary>
        [MaxLength(255)]
        public string PreSlackDate { get; set; }
        /// <summary>
        /// [DateTime] for Date and time of post-slack or null / 0 if none.
        /// </summary>
        [MaxLength(255)]
        public string PostSlackDate { get; set; }
        /// <summary>
        /// [Tekst(8192)] If the user decides to sign a name him or herself.
        /// </summary>
        [MaxLength(8192)]
        public string OrderName { get; set; }
        /// <summary>
        /// [Desimal] 1 - if it is a quotation order (estimate prior to agreement on the job)
        /// </summary>
        public int FR_QuoteOrder { get; set; }

        /// <summary>
        /// [Datetime] if it’s is set on a merged order will show what is the ActualFinish Date
        /// </summary>
        [MaxLength(255)]
        public string ActualFinishDate { get; set; }

    } 
}
