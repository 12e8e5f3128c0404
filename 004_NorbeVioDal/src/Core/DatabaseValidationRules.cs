/*
 * Builds one shared list of field length rules for the data model types and declares the numeric
 * limit that each rule carries. Initialize assigns a new List to the static
 * FieldLengthValidationRules property and appends 598 FieldLengthValidationRule objects to it, one
 * unbroken run per model type. Nothing else assigns the property, so it stays null until
 * Initialize has run. Every rule is built from five arguments: the model Type, a field name, the
 * type's name as text, the field name in the spelling its limit constant uses, and that constant.
 * The limits are public constants, so other code can read a single limit by name as well as
 * through the list.
 */
using System.Collections.Generic;
using NorbeVio.Dal.DatabaseValidation;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Core
{
    /// <summary>
    /// Has only static and constant members, so an instance would carry no state and callers go
    /// through the type name. No static constructor or field initializer is declared, which means
    /// the rule list is not built on first access. Startup code must call Initialize before
    /// anything reads FieldLengthValidationRules.
    /// </summary>
    public class DatabaseValidationRules
    {
        /// <summary>
        /// The getter returns the one List object stored here, not a copy. An Add, Remove or Clear
        /// made through it by any caller is therefore seen by every later reader, until Initialize
        /// replaces the list. Only Initialize can assign the property, because the setter is
        /// private. A caller that kept the reference from an earlier call goes on seeing that older
        /// list after Initialize runs again, because the method swaps in a new object rather than
        /// emptying the old one.
        /// </summary>
        public static List<FieldLengthValidationRule> FieldLengthValidationRules { get; private set; }

        /// <summary>
        /// Rebuilds the whole rule table on every call. The method has no parameters and no
        /// branches, so its result depends only on the constants declared below and on what the
        /// FieldLengthValidationRule constructor does with its arguments. Another type's rules
        /// never interrupt the run of rules for one type, so code that scans the list in order
        /// meets all of a type's rules together. Calling it twice leaves 598 rules, not 1196,
        /// although each call allocates a new set of rule objects.
        /// </summary>
        public static void Initialize()
        {
            // Assigning a new List here, instead of clearing the current one, stops repeated calls
            // from piling up duplicate rules and leaves lists handed out earlier untouched. The
            // property already points at this list while the Add calls below are filling it, one
            // rule per call.
            FieldLengthValidationRules = new List<FieldLengthValidationRule>();
            // Every row in this method passes its arguments in this order: the model Type, the
            // field name, the type name as a string, the field name as it appears in the limit
            // constant's name, and the limit. For this row those are Appointment, StartDate,
            // Appointment, StartDate and Appointment_StartDate_MaxLength. Appointment gets seven
            // rules. Four of them, StartDate, FinishDate, ActualStartDate and ActualEndDate, are
            // for fields named as dates, and they still go through the same length rule as the
            // text fields.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Appointment), "StartDate", "Appointment", "StartDate", Appointment_StartDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Appointment), "FinishDate", "Appointment", "FinishDate", Appointment_FinishDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Appointment), "Subject", "Appointment", "Subject", Appointment_Subject_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Appointment), "Location", "Appointment", "Location", Appointment_Location_MaxLength));
            // Description is the only Appointment field whose constant is not in the 255–256
            // range; its 512 is declared with the other Appointment limits below the method.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Appointment), "Description", "Appointment", "Description", Appointment_Description_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Appointment), "ActualStartDate", "Appointment", "ActualStartDate", Appointment_ActualStartDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Appointment), "ActualEndDate", "Appointment", "ActualEndDate", Appointment_ActualEndDate_MaxLength));
            // Beskrivelse gets six rules. KB1, KB2 and Fase also appear under the same names on
            // Document, Materiell, TidAnnet and Timeliste, and KB1 and KB2 alone on SluttReg. Each
            // of those types gets its own rules and its own constants, so this run covers only
            // Beskrivelse and changing it has no effect on the others.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Beskrivelse), "Dato", "Beskrivelse", "Dato", Beskrivelse_Dato_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Beskrivelse), "Tekst", "Beskrivelse", "Tekst", Beskrivelse_Tekst_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Beskrivelse), "KB1", "Beskrivelse", "KB1", Beskrivelse_KB1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Beskrivelse), "KB2", "Beskrivelse", "KB2", Beskrivelse_KB2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Beskrivelse), "Fase", "Beskrivelse", "Fase", Beskrivelse_Fase_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Beskrivelse), "EndretDato", "Beskrivelse", "EndretDato", Beskrivelse_EndretDato_MaxLength));
            // Bestilling gets eleven rules. Its date field is passed as "BestilltDato" in both
            // name strings and in the constant name. SyncBestilling and SyncMottak pass
            // "BestiltDato", so a text search for one spelling does not find the other rules.
            // Every other Bestilling field name appears again, unchanged, in both SyncBestilling
            // and SyncMottak, with their own constants.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Bestilling), "BestilltDato", "Bestilling", "BestilltDato", Bestilling_BestilltDato_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Bestilling), "LevGrossist", "Bestilling", "LevGrossist", Bestilling_LevGrossist_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Bestilling), "LevNavn", "Bestilling", "LevNavn", Bestilling_LevNavn_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Bestilling), "LevAdr1", "Bestilling", "LevAdr1", Bestilling_LevAdr1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Bestilling), "LevPostNr", "Bestilling", "LevPostNr", Bestilling_LevPostNr_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Bestilling), "LevPostSted", "Bestilling", "LevPostSted", Bestilling_LevPostSted_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Bestilling), "LevMerkes", "Bestilling", "LevMerkes", Bestilling_LevMerkes_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Bestilling), "GrossistProsjekt", "Bestilling", "GrossistProsjekt", Bestilling_GrossistProsjekt_MaxLength));
            // Referanse is one of five rules in the table with this field name: Bestilling,
            // Materiell, SyncBestilling, SyncMottak and Plukkliste each have one. The limits are
            // not all equal; SyncMottak's differs from the other four.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Bestilling), "Referanse", "Bestilling", "Referanse", Bestilling_Referanse_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Bestilling), "LevDato", "Bestilling", "LevDato", Bestilling_LevDato_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Bestilling), "TransportMelding", "Bestilling", "TransportMelding", Bestilling_TransportMelding_MaxLength));
            // BestillingVare gets seven rules for item fields. SyncBestillingVare and
            // SyncMottakVare repeat these seven names in the same order. EgetLager,
            // SyncLagerEndring and SyncLagerStatus share the first six, in the same order. Each of
            // those types has its own constants, so shared names do not mean shared limits; the
            // constants below show where they differ.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(BestillingVare), "VareNummer", "BestillingVare", "VareNummer", BestillingVare_VareNummer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(BestillingVare), "Beskrivelse", "BestillingVare", "Beskrivelse", BestillingVare_Beskrivelse_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(BestillingVare), "Enhet", "BestillingVare", "Enhet", BestillingVare_Enhet_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(BestillingVare), "VareNummer2", "BestillingVare", "VareNummer2", BestillingVare_VareNummer2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(BestillingVare), "VareGruppe", "BestillingVare", "VareGruppe", BestillingVare_VareGruppe_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(BestillingVare), "URL", "BestillingVare", "URL", BestillingVare_URL_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(BestillingVare), "OriginalVareNummer", "BestillingVare", "OriginalVareNummer", BestillingVare_OriginalVareNummer_MaxLength));
            // Document gets nine rules, ending with AssetID and AssetPropertyID, which appear on
            // no other type. Its KB1, KB2 and Fase rules use their own Document constants, not
            // those used by Beskrivelse or Materiell.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Document), "Name", "Document", "Name", Document_Name_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Document), "Comment", "Document", "Comment", Document_Comment_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Document), "FilePath", "Document", "FilePath", Document_FilePath_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Document), "DocDate", "Document", "DocDate", Document_DocDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Document), "KB1", "Document", "KB1", Document_KB1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Document), "KB2", "Document", "KB2", Document_KB2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Document), "Fase", "Document", "Fase", Document_Fase_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Document), "AssetID", "Document", "AssetID", Document_AssetID_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Document), "AssetPropertyID", "Document", "AssetPropertyID", Document_AssetPropertyID_MaxLength));
            // EgetLager gets seven rules: the six item fields it shares with BestillingVare, then
            // DatoSistBrukt, and no OriginalVareNummer rule. SyncLagerStatus further down has
            // exactly this set of seven names in this order.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(EgetLager), "VareNummer", "EgetLager", "VareNummer", EgetLager_VareNummer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(EgetLager), "Beskrivelse", "EgetLager", "Beskrivelse", EgetLager_Beskrivelse_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(EgetLager), "Enhet", "EgetLager", "Enhet", EgetLager_Enhet_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(EgetLager), "VareNummer2", "EgetLager", "VareNummer2", EgetLager_VareNummer2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(EgetLager), "VareGruppe", "EgetLager", "VareGruppe", EgetLager_VareGruppe_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(EgetLager), "URL", "EgetLager", "URL", EgetLager_URL_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(EgetLager), "DatoSistBrukt", "EgetLager", "DatoSistBrukt", EgetLager_DatoSistBrukt_MaxLength));
            // EquipmentComment adds only two rules, CommentMessage and CreationDate. No other type
            // has a rule for CommentMessage.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(EquipmentComment), "CommentMessage", "EquipmentComment", "CommentMessage", EquipmentComment_CommentMessage_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(EquipmentComment), "CreationDate", "EquipmentComment", "CreationDate", EquipmentComment_CreationDate_MaxLength));
            // Favorittvare gets seven rules. Its item fields are spelled Varenummer, Varenummer2
            // and Varegruppe, with a lower-case n and g, both in the name strings and in the
            // constant names. BestillingVare and EgetLager use VareNummer and VareGruppe, so a
            // case-sensitive comparison with one spelling does not match the other. The order
            // differs too: Varegruppe comes before Beskrivelse and Enhet, and Datolagttil comes
            // before URL.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Favorittvare), "Varenummer", "Favorittvare", "Varenummer", Favorittvare_Varenummer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Favorittvare), "Varenummer2", "Favorittvare", "Varenummer2", Favorittvare_Varenummer2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Favorittvare), "Varegruppe", "Favorittvare", "Varegruppe", Favorittvare_Varegruppe_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Favorittvare), "Beskrivelse", "Favorittvare", "Beskrivelse", Favorittvare_Beskrivelse_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Favorittvare), "Enhet", "Favorittvare", "Enhet", Favorittvare_Enhet_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Favorittvare), "Datolagttil", "Favorittvare", "Datolagttil", Favorittvare_Datolagttil_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Favorittvare), "URL", "Favorittvare", "URL", Favorittvare_URL_MaxLength));
            // Installation gets thirty-three rules. MaterialInstallation and
            // ServiceTaskInstallation, further down, repeat the same 33 field names in the same
            // order, each through its own constants. A rule or limit changed for one of these
            // three types therefore leaves the other two as they were, unless the same edit is
            // repeated in their runs and constants.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "IdBaksystem", "Installation", "IdBaksystem", Installation_IdBaksystem_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "InstallationName", "Installation", "InstallationName", Installation_InstallationName_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "InstalledDate", "Installation", "InstalledDate", Installation_InstalledDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "LastServiceDate", "Installation", "LastServiceDate", Installation_LastServiceDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "LastRepairDate", "Installation", "LastRepairDate", Installation_LastRepairDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "ScanningValue", "Installation", "ScanningValue", Installation_ScanningValue_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "WarrantyStartDate", "Installation", "WarrantyStartDate", Installation_WarrantyStartDate_MaxLength));
            // KundeNavn and KundeId here sit between the date and scanning fields and the address
            // fields. In the three installation runs the address rules come in this order:
            // Adresse1, Gatenummer, Adresse2, Postnummer, Poststed, AdresseNavn, Adresse3,
            // Adresse4, Land.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "KundeNavn", "Installation", "KundeNavn", Installation_KundeNavn_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "KundeId", "Installation", "KundeId", Installation_KundeId_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "Adresse1", "Installation", "Adresse1", Installation_Adresse1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "Gatenummer", "Installation", "Gatenummer", Installation_Gatenummer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "Adresse2", "Installation", "Adresse2", Installation_Adresse2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "Postnummer", "Installation", "Postnummer", Installation_Postnummer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "Poststed", "Installation", "Poststed", Installation_Poststed_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "AdresseNavn", "Installation", "AdresseNavn", Installation_AdresseNavn_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "Adresse3", "Installation", "Adresse3", Installation_Adresse3_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "Adresse4", "Installation", "Adresse4", Installation_Adresse4_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "Land", "Installation", "Land", Installation_Land_MaxLength));
            // Manufacturer, ManufacturingDate, Model and SerialNumber are spelled in English here,
            // while neighbouring fields such as Poststed and Land are not. The strings must be
            // kept exactly as written, because they are what each rule carries.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "Manufacturer", "Installation", "Manufacturer", Installation_Manufacturer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "ManufacturingDate", "Installation", "ManufacturingDate", Installation_ManufacturingDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "Model", "Installation", "Model", Installation_Model_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "SerialNumber", "Installation", "SerialNumber", Installation_SerialNumber_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "Comment", "Installation", "Comment", Installation_Comment_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "EquipmentPlaced", "Installation", "EquipmentPlaced", Installation_EquipmentPlaced_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "EquipmentServes", "Installation", "EquipmentServes", Installation_EquipmentServes_MaxLength));
            // The four Default...RO rules end in "RO" in both name strings and in the constant
            // names. The same four names, in the same order, appear in MaterialInstallation and
            // ServiceTaskInstallation.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "DefaultKunderefRO", "Installation", "DefaultKunderefRO", Installation_DefaultKunderefRO_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "DefaultHovedordreRO", "Installation", "DefaultHovedordreRO", Installation_DefaultHovedordreRO_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "DefaultRekvisisjonRO", "Installation", "DefaultRekvisisjonRO", Installation_DefaultRekvisisjonRO_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "DefaultMeldingRO", "Installation", "DefaultMeldingRO", Installation_DefaultMeldingRO_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "PictureFilePath", "Installation", "PictureFilePath", Installation_PictureFilePath_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "ActiveServiceContractID", "Installation", "ActiveServiceContractID", Installation_ActiveServiceContractID_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "ActiveRepairContractID", "Installation", "ActiveRepairContractID", Installation_ActiveRepairContractID_MaxLength));
            // LastCommentDateServer is the last of the 33 Installation rules; the run for
            // Materiell starts on the next row.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Installation), "LastCommentDateServer", "Installation", "LastCommentDateServer", Installation_LastCommentDateServer_MaxLength));
            // Materiell gets twenty-four rules, and it is the first type where the second and
            // fourth arguments differ. In four of its rows the second argument uses an upper-case
            // letter inside the word, as in "VareNummer", while the fourth and the constant name
            // use lower case, as in "Varenummer". In the whole method eight rows differ this way:
            // four here and four Ordre label rows. All other rows repeat the same string twice.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "Dato", "Materiell", "Dato", Materiell_Dato_MaxLength));
            // The second argument is "VareNummer" and the fourth is "Varenummer". They differ only
            // in case, so a case-sensitive comparison treats them as two different strings. The
            // limit used is Materiell_Varenummer_MaxLength, named after the fourth argument.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "VareNummer", "Materiell", "Varenummer", Materiell_Varenummer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "Beskrivelse", "Materiell", "Beskrivelse", Materiell_Beskrivelse_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "Enhet", "Materiell", "Enhet", Materiell_Enhet_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "KB1", "Materiell", "KB1", Materiell_KB1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "KB2", "Materiell", "KB2", Materiell_KB2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "Fase", "Materiell", "Fase", Materiell_Fase_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "Referanse", "Materiell", "Referanse", Materiell_Referanse_MaxLength));
            // "SerieNummer" is passed second and "Serienummer" fourth. The constant,
            // Materiell_Serienummer_MaxLength, follows the fourth spelling, as it does in the
            // other differing rows.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "SerieNummer", "Materiell", "Serienummer", Materiell_Serienummer_MaxLength));
            // VareNummer2 against Varenummer2 and VareGruppe against Varegruppe, on the next row,
            // are the last two Materiell rows whose two name strings differ in case. From
            // BestillingGrossistID onward, both strings are identical again.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "VareNummer2", "Materiell", "Varenummer2", Materiell_Varenummer2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "VareGruppe", "Materiell", "Varegruppe", Materiell_Varegruppe_MaxLength));
            // BestillingGrossistID, BestillingID and BestillingLinjeNummer appear only on
            // Materiell. BestillingLinjeNummer has one of the smallest limits in the whole table;
            // its constant is declared with the other Materiell values below.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "BestillingGrossistID", "Materiell", "BestillingGrossistID", Materiell_BestillingGrossistID_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "BestillingID", "Materiell", "BestillingID", Materiell_BestillingID_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "BestillingLinjeNummer", "Materiell", "BestillingLinjeNummer", Materiell_BestillingLinjeNummer_MaxLength));
            // The EkstraPlukk rules are not in numeric order. They run through values 1 to 3, then
            // the labels for 1 to 3, then values 4 and 5, then the labels for 4 and 5. A List
            // keeps insertion order, so code that walks the list meets them in exactly this
            // sequence and cannot rely on position to pair a value with its label.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "EkstraPlukk1", "Materiell", "EkstraPlukk1", Materiell_EkstraPlukk1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "EkstraPlukk2", "Materiell", "EkstraPlukk2", Materiell_EkstraPlukk2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "EkstraPlukk3", "Materiell", "EkstraPlukk3", Materiell_EkstraPlukk3_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "EkstraPlukk1Label", "Materiell", "EkstraPlukk1Label", Materiell_EkstraPlukk1Label_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "EkstraPlukk2Label", "Materiell", "EkstraPlukk2Label", Materiell_EkstraPlukk2Label_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "EkstraPlukk3Label", "Materiell", "EkstraPlukk3Label", Materiell_EkstraPlukk3Label_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "EkstraPlukk4", "Materiell", "EkstraPlukk4", Materiell_EkstraPlukk4_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "EkstraPlukk5", "Materiell", "EkstraPlukk5", Materiell_EkstraPlukk5_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "EkstraPlukk4Label", "Materiell", "EkstraPlukk4Label", Materiell_EkstraPlukk4Label_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Materiell), "EkstraPlukk5Label", "Materiell", "EkstraPlukk5Label", Materiell_EkstraPlukk5Label_MaxLength));
            // OrderEvent gets five rules: two time fields, then EventName, Description and
            // TemplateName. StatusChangedDate also appears as a field name on QuoteOrder, with its
            // own constant.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderEvent), "SpecificEventTime", "OrderEvent", "SpecificEventTime", OrderEvent_SpecificEventTime_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderEvent), "StatusChangedDate", "OrderEvent", "StatusChangedDate", OrderEvent_StatusChangedDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderEvent), "EventName", "OrderEvent", "EventName", OrderEvent_EventName_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderEvent), "Description", "OrderEvent", "Description", OrderEvent_Description_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderEvent), "TemplateName", "OrderEvent", "TemplateName", OrderEvent_TemplateName_MaxLength));
            // OrderTask gets thirteen rules. They cover the task list fields, the task fields, two
            // picture file fields, MeasuringUnit and Result. TaskListInstructionURL and
            // TaskInstructionURL end in upper-case "URL", the same spelling used for the item
            // types' URL fields.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderTask), "Comment", "OrderTask", "Comment", OrderTask_Comment_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderTask), "TaskDate", "OrderTask", "TaskDate", OrderTask_TaskDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderTask), "TaskListName", "OrderTask", "TaskListName", OrderTask_TaskListName_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderTask), "TaskListDescription", "OrderTask", "TaskListDescription", OrderTask_TaskListDescription_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderTask), "TaskListInstruction", "OrderTask", "TaskListInstruction", OrderTask_TaskListInstruction_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderTask), "TaskListInstructionURL", "OrderTask", "TaskListInstructionURL", OrderTask_TaskListInstructionURL_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderTask), "TaskName", "OrderTask", "TaskName", OrderTask_TaskName_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderTask), "TaskInstruction", "OrderTask", "TaskInstruction", OrderTask_TaskInstruction_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderTask), "TaskInstructionURL", "OrderTask", "TaskInstructionURL", OrderTask_TaskInstructionURL_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderTask), "MeasuringUnit", "OrderTask", "MeasuringUnit", OrderTask_MeasuringUnit_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderTask), "PictureFile", "OrderTask", "PictureFile", OrderTask_PictureFile_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderTask), "TaskInstructionPictureFile", "OrderTask", "TaskInstructionPictureFile", OrderTask_TaskInstructionPictureFile_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderTask), "Result", "OrderTask", "Result", OrderTask_Result_MaxLength));
            // Ordre gets eighty-six rules, the second longest run after SluttReg. The rules fall
            // into these groups: the order's own fields, Arb-prefixed counterparts of several
            // address fields, Std_- and Label-prefixed grouping fields, and a C2_-prefixed block
            // that repeats the customer and address fields.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "Ordrenummer", "Ordre", "Ordrenummer", Ordre_Ordrenummer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "Arbeidssted", "Ordre", "Arbeidssted", Ordre_Arbeidssted_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "OrdreDato", "Ordre", "OrdreDato", Ordre_OrdreDato_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "StartDato", "Ordre", "StartDato", Ordre_StartDato_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "Melding", "Ordre", "Melding", Ordre_Melding_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "KundeNavn", "Ordre", "KundeNavn", Ordre_KundeNavn_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "Kontakt", "Ordre", "Kontakt", Ordre_Kontakt_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "Adresse1", "Ordre", "Adresse1", Ordre_Adresse1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "Adresse2", "Ordre", "Adresse2", Ordre_Adresse2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "Postnr", "Ordre", "Postnr", Ordre_Postnr_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "Poststed", "Ordre", "Poststed", Ordre_Poststed_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "Telefon1", "Ordre", "Telefon1", Ordre_Telefon1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "Telefon2", "Ordre", "Telefon2", Ordre_Telefon2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "KundeKategori", "Ordre", "KundeKategori", Ordre_KundeKategori_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "SignaturDato", "Ordre", "SignaturDato", Ordre_SignaturDato_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "SignaturDatoKunde", "Ordre", "SignaturDatoKunde", Ordre_SignaturDatoKunde_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "SluttKommentar", "Ordre", "SluttKommentar", Ordre_SluttKommentar_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "FerdigDato", "Ordre", "FerdigDato", Ordre_FerdigDato_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "DeltMelding", "Ordre", "DeltMelding", Ordre_DeltMelding_MaxLength));
            // Std_KB1, Std_KB2 and Std_Fase keep the underscore in both name strings and in the
            // constant names. The Label rows further down drop it in the second argument, so
            // underscores are not handled the same way within Ordre.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "Std_KB1", "Ordre", "Std_KB1", Ordre_Std_KB1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "Std_KB2", "Ordre", "Std_KB2", Ordre_Std_KB2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "Std_Fase", "Ordre", "Std_Fase", Ordre_Std_Fase_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "NavnHovedansvarlig", "Ordre", "NavnHovedansvarlig", Ordre_NavnHovedansvarlig_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "Komm1", "Ordre", "Komm1", Ordre_Komm1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "ContactEmail", "Ordre", "ContactEmail", Ordre_ContactEmail_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "Land", "Ordre", "Land", Ordre_Land_MaxLength));
            // ArbLand, ArbAdresse3 and ArbAdresse4 each follow the plain field of the same name.
            // The remaining Arb-prefixed rules, ArbAdresseNavn, ArbAdresse2, ArbPostnr,
            // ArbPoststed and ArbGateNummer, come later in the run, not beside their counterparts.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "ArbLand", "Ordre", "ArbLand", Ordre_ArbLand_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "Adresse3", "Ordre", "Adresse3", Ordre_Adresse3_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "Adresse4", "Ordre", "Adresse4", Ordre_Adresse4_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "ArbAdresse3", "Ordre", "ArbAdresse3", Ordre_ArbAdresse3_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "ArbAdresse4", "Ordre", "ArbAdresse4", Ordre_ArbAdresse4_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "SignaturNavnKunde", "Ordre", "SignaturNavnKunde", Ordre_SignaturNavnKunde_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "OrgNummer", "Ordre", "OrgNummer", Ordre_OrgNummer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "Hovedordre", "Ordre", "Hovedordre", Ordre_Hovedordre_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "Kunderef", "Ordre", "Kunderef", Ordre_Kunderef_MaxLength));
            // NyeKB1, NyeKB2, NyeKB3 and NyeDeltagere form a run of four Ordre rules. No other
            // type has fields with these names.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "NyeKB1", "Ordre", "NyeKB1", Ordre_NyeKB1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "NyeKB2", "Ordre", "NyeKB2", Ordre_NyeKB2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "NyeKB3", "Ordre", "NyeKB3", Ordre_NyeKB3_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "NyeDeltagere", "Ordre", "NyeDeltagere", Ordre_NyeDeltagere_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "AdresseNavn", "Ordre", "AdresseNavn", Ordre_AdresseNavn_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "ArbAdresseNavn", "Ordre", "ArbAdresseNavn", Ordre_ArbAdresseNavn_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "Rekvisisjon", "Ordre", "Rekvisisjon", Ordre_Rekvisisjon_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "ePostAdresse", "Ordre", "ePostAdresse", Ordre_ePostAdresse_MaxLength));
            // This row and the next three are the Ordre rows whose two name strings differ. The
            // second argument drops the underscores, as in "LabelKBHeading", while the fourth
            // argument and the constant keep them, as in "Label_KB_Heading". The constant is named
            // after the fourth argument.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "LabelKBHeading", "Ordre", "Label_KB_Heading", Ordre_Label_KB_Heading_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "LabelKB1", "Ordre", "Label_KB1", Ordre_Label_KB1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "LabelKB2", "Ordre", "Label_KB2", Ordre_Label_KB2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "LabelFase", "Ordre", "Label_Fase", Ordre_Label_Fase_MaxLength));
            // KundeKommentar has a C2_-prefixed counterpart further down, but the two use
            // different constants with different values. Their limits are not interchangeable.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "KundeKommentar", "Ordre", "KundeKommentar", Ordre_KundeKommentar_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "KundeIdBaksystem", "Ordre", "KundeIdBaksystem", Ordre_KundeIdBaksystem_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "AndreDeltagere", "Ordre", "AndreDeltagere", Ordre_AndreDeltagere_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "ArbAdresse2", "Ordre", "ArbAdresse2", Ordre_ArbAdresse2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "ArbPostnr", "Ordre", "ArbPostnr", Ordre_ArbPostnr_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "ArbPoststed", "Ordre", "ArbPoststed", Ordre_ArbPoststed_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "DokumentTekst1", "Ordre", "DokumentTekst1", Ordre_DokumentTekst1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "DokumentTekst2", "Ordre", "DokumentTekst2", Ordre_DokumentTekst2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "DokumentTekst3", "Ordre", "DokumentTekst3", Ordre_DokumentTekst3_MaxLength));
            // GateNummer and ArbGateNummer use a capital N. Installation, MaterialInstallation,
            // ServiceTaskInstallation and the C2_ block use Gatenummer. Any string comparison
            // across these types must allow for both spellings.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "GateNummer", "Ordre", "GateNummer", Ordre_GateNummer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "ArbGateNummer", "Ordre", "ArbGateNummer", Ordre_ArbGateNummer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "DatoEndretArbeidssted", "Ordre", "DatoEndretArbeidssted", Ordre_DatoEndretArbeidssted_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "DatoEndretKunderef", "Ordre", "DatoEndretKunderef", Ordre_DatoEndretKunderef_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "ReellStartDatoDeltager", "Ordre", "ReellStartDatoDeltager", Ordre_ReellStartDatoDeltager_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "DateFirstSyncToPDA", "Ordre", "DateFirstSyncToPDA", Ordre_DateFirstSyncToPDA_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "CustomerDefectDescription", "Ordre", "CustomerDefectDescription", Ordre_CustomerDefectDescription_MaxLength));
            // The C2_ block has eighteen rules, from C2_KundeIdBaksystem to C2_KundeKategori. Each
            // matches an unprefixed Ordre field, but two differ in spelling: C2_Gatenummer against
            // GateNummer, and C2_PostNr against Postnr. All of them keep the underscore in both
            // name strings and in the constant names.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "C2_KundeIdBaksystem", "Ordre", "C2_KundeIdBaksystem", Ordre_C2_KundeIdBaksystem_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "C2_KundeKommentar", "Ordre", "C2_KundeKommentar", Ordre_C2_KundeKommentar_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "C2_OrgNummer", "Ordre", "C2_OrgNummer", Ordre_C2_OrgNummer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "C2_KundeNavn", "Ordre", "C2_KundeNavn", Ordre_C2_KundeNavn_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "C2_Kontakt", "Ordre", "C2_Kontakt", Ordre_C2_Kontakt_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "C2_Telefon1", "Ordre", "C2_Telefon1", Ordre_C2_Telefon1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "C2_Telefon2", "Ordre", "C2_Telefon2", Ordre_C2_Telefon2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "C2_ePostAdresse", "Ordre", "C2_ePostAdresse", Ordre_C2_ePostAdresse_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "C2_AdresseNavn", "Ordre", "C2_AdresseNavn", Ordre_C2_AdresseNavn_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "C2_Adresse1", "Ordre", "C2_Adresse1", Ordre_C2_Adresse1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "C2_Gatenummer", "Ordre", "C2_Gatenummer", Ordre_C2_Gatenummer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "C2_Adresse2", "Ordre", "C2_Adresse2", Ordre_C2_Adresse2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "C2_PostNr", "Ordre", "C2_PostNr", Ordre_C2_PostNr_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "C2_Poststed", "Ordre", "C2_Poststed", Ordre_C2_Poststed_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "C2_Adresse3", "Ordre", "C2_Adresse3", Ordre_C2_Adresse3_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "C2_Adresse4", "Ordre", "C2_Adresse4", Ordre_C2_Adresse4_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "C2_Land", "Ordre", "C2_Land", Ordre_C2_Land_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "C2_KundeKategori", "Ordre", "C2_KundeKategori", Ordre_C2_KundeKategori_MaxLength));
            // The last five Ordre rules are Temp, PreSlackDate, PostSlackDate, OrderName and
            // ActualFinishDate. OrderName and ActualFinishDate are English names inside a run that
            // otherwise mixes languages.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "Temp", "Ordre", "Temp", Ordre_Temp_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "PreSlackDate", "Ordre", "PreSlackDate", Ordre_PreSlackDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "PostSlackDate", "Ordre", "PostSlackDate", Ordre_PostSlackDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "OrderName", "Ordre", "OrderName", Ordre_OrderName_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Ordre), "ActualFinishDate", "Ordre", "ActualFinishDate", Ordre_ActualFinishDate_MaxLength));
            // SluttReg gets 127 rules: Navn and Sluttkommentar, Spm1 to Spm50, Komm1 to Komm50,
            // three signature fields, Spm51 to Spm60, Komm51 to Komm60, then KB1 and KB2. That is
            // 2 + 50 + 50 + 3 + 10 + 10 + 2 = 127 rules.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Navn", "SluttReg", "Navn", SluttReg_Navn_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Sluttkommentar", "SluttReg", "Sluttkommentar", SluttReg_Sluttkommentar_MaxLength));
            // Spm1 to Spm50 are added in numeric order with no gaps. Numbering resumes at Spm51
            // only after all the Komm rules and the signature rules, so a rule's position in the
            // list is not derived from its number.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm1", "SluttReg", "Spm1", SluttReg_Spm1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm2", "SluttReg", "Spm2", SluttReg_Spm2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm3", "SluttReg", "Spm3", SluttReg_Spm3_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm4", "SluttReg", "Spm4", SluttReg_Spm4_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm5", "SluttReg", "Spm5", SluttReg_Spm5_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm6", "SluttReg", "Spm6", SluttReg_Spm6_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm7", "SluttReg", "Spm7", SluttReg_Spm7_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm8", "SluttReg", "Spm8", SluttReg_Spm8_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm9", "SluttReg", "Spm9", SluttReg_Spm9_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm10", "SluttReg", "Spm10", SluttReg_Spm10_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm11", "SluttReg", "Spm11", SluttReg_Spm11_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm12", "SluttReg", "Spm12", SluttReg_Spm12_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm13", "SluttReg", "Spm13", SluttReg_Spm13_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm14", "SluttReg", "Spm14", SluttReg_Spm14_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm15", "SluttReg", "Spm15", SluttReg_Spm15_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm16", "SluttReg", "Spm16", SluttReg_Spm16_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm17", "SluttReg", "Spm17", SluttReg_Spm17_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm18", "SluttReg", "Spm18", SluttReg_Spm18_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm19", "SluttReg", "Spm19", SluttReg_Spm19_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm20", "SluttReg", "Spm20", SluttReg_Spm20_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm21", "SluttReg", "Spm21", SluttReg_Spm21_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm22", "SluttReg", "Spm22", SluttReg_Spm22_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm23", "SluttReg", "Spm23", SluttReg_Spm23_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm24", "SluttReg", "Spm24", SluttReg_Spm24_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm25", "SluttReg", "Spm25", SluttReg_Spm25_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm26", "SluttReg", "Spm26", SluttReg_Spm26_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm27", "SluttReg", "Spm27", SluttReg_Spm27_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm28", "SluttReg", "Spm28", SluttReg_Spm28_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm29", "SluttReg", "Spm29", SluttReg_Spm29_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm30", "SluttReg", "Spm30", SluttReg_Spm30_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm31", "SluttReg", "Spm31", SluttReg_Spm31_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm32", "SluttReg", "Spm32", SluttReg_Spm32_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm33", "SluttReg", "Spm33", SluttReg_Spm33_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm34", "SluttReg", "Spm34", SluttReg_Spm34_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm35", "SluttReg", "Spm35", SluttReg_Spm35_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm36", "SluttReg", "Spm36", SluttReg_Spm36_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm37", "SluttReg", "Spm37", SluttReg_Spm37_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm38", "SluttReg", "Spm38", SluttReg_Spm38_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm39", "SluttReg", "Spm39", SluttReg_Spm39_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm40", "SluttReg", "Spm40", SluttReg_Spm40_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm41", "SluttReg", "Spm41", SluttReg_Spm41_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm42", "SluttReg", "Spm42", SluttReg_Spm42_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm43", "SluttReg", "Spm43", SluttReg_Spm43_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm44", "SluttReg", "Spm44", SluttReg_Spm44_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm45", "SluttReg", "Spm45", SluttReg_Spm45_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm46", "SluttReg", "Spm46", SluttReg_Spm46_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm47", "SluttReg", "Spm47", SluttReg_Spm47_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm48", "SluttReg", "Spm48", SluttReg_Spm48_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm49", "SluttReg", "Spm49", SluttReg_Spm49_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm50", "SluttReg", "Spm50", SluttReg_Spm50_MaxLength));
            // Komm1 to Komm50 follow the same 1-to-50 numbering as the Spm rules but form a
            // separate run. Komm1 on SluttReg is a different rule from the Komm1 rule on Ordre,
            // with its own constant.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm1", "SluttReg", "Komm1", SluttReg_Komm1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm2", "SluttReg", "Komm2", SluttReg_Komm2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm3", "SluttReg", "Komm3", SluttReg_Komm3_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm4", "SluttReg", "Komm4", SluttReg_Komm4_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm5", "SluttReg", "Komm5", SluttReg_Komm5_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm6", "SluttReg", "Komm6", SluttReg_Komm6_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm7", "SluttReg", "Komm7", SluttReg_Komm7_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm8", "SluttReg", "Komm8", SluttReg_Komm8_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm9", "SluttReg", "Komm9", SluttReg_Komm9_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm10", "SluttReg", "Komm10", SluttReg_Komm10_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm11", "SluttReg", "Komm11", SluttReg_Komm11_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm12", "SluttReg", "Komm12", SluttReg_Komm12_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm13", "SluttReg", "Komm13", SluttReg_Komm13_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm14", "SluttReg", "Komm14", SluttReg_Komm14_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm15", "SluttReg", "Komm15", SluttReg_Komm15_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm16", "SluttReg", "Komm16", SluttReg_Komm16_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm17", "SluttReg", "Komm17", SluttReg_Komm17_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm18", "SluttReg", "Komm18", SluttReg_Komm18_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm19", "SluttReg", "Komm19", SluttReg_Komm19_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm20", "SluttReg", "Komm20", SluttReg_Komm20_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm21", "SluttReg", "Komm21", SluttReg_Komm21_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm22", "SluttReg", "Komm22", SluttReg_Komm22_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm23", "SluttReg", "Komm23", SluttReg_Komm23_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm24", "SluttReg", "Komm24", SluttReg_Komm24_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm25", "SluttReg", "Komm25", SluttReg_Komm25_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm26", "SluttReg", "Komm26", SluttReg_Komm26_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm27", "SluttReg", "Komm27", SluttReg_Komm27_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm28", "SluttReg", "Komm28", SluttReg_Komm28_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm29", "SluttReg", "Komm29", SluttReg_Komm29_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm30", "SluttReg", "Komm30", SluttReg_Komm30_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm31", "SluttReg", "Komm31", SluttReg_Komm31_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm32", "SluttReg", "Komm32", SluttReg_Komm32_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm33", "SluttReg", "Komm33", SluttReg_Komm33_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm34", "SluttReg", "Komm34", SluttReg_Komm34_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm35", "SluttReg", "Komm35", SluttReg_Komm35_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm36", "SluttReg", "Komm36", SluttReg_Komm36_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm37", "SluttReg", "Komm37", SluttReg_Komm37_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm38", "SluttReg", "Komm38", SluttReg_Komm38_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm39", "SluttReg", "Komm39", SluttReg_Komm39_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm40", "SluttReg", "Komm40", SluttReg_Komm40_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm41", "SluttReg", "Komm41", SluttReg_Komm41_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm42", "SluttReg", "Komm42", SluttReg_Komm42_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm43", "SluttReg", "Komm43", SluttReg_Komm43_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm44", "SluttReg", "Komm44", SluttReg_Komm44_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm45", "SluttReg", "Komm45", SluttReg_Komm45_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm46", "SluttReg", "Komm46", SluttReg_Komm46_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm47", "SluttReg", "Komm47", SluttReg_Komm47_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm48", "SluttReg", "Komm48", SluttReg_Komm48_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm49", "SluttReg", "Komm49", SluttReg_Komm49_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm50", "SluttReg", "Komm50", SluttReg_Komm50_MaxLength));
            // Signaturdato, SignaturdatoKunde and SignaturNavnKunde use a lower-case d in "dato".
            // Ordre's equivalents use SignaturDato and SignaturDatoKunde, while SignaturNavnKunde
            // is spelled the same on both types.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Signaturdato", "SluttReg", "Signaturdato", SluttReg_Signaturdato_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "SignaturdatoKunde", "SluttReg", "SignaturdatoKunde", SluttReg_SignaturdatoKunde_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "SignaturNavnKunde", "SluttReg", "SignaturNavnKunde", SluttReg_SignaturNavnKunde_MaxLength));
            // Spm51 to Spm60 sit after Komm50 and the three signature rules, not after Spm50. Any
            // code that finds a question rule by list index must account for this break in the
            // sequence.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm51", "SluttReg", "Spm51", SluttReg_Spm51_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm52", "SluttReg", "Spm52", SluttReg_Spm52_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm53", "SluttReg", "Spm53", SluttReg_Spm53_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm54", "SluttReg", "Spm54", SluttReg_Spm54_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm55", "SluttReg", "Spm55", SluttReg_Spm55_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm56", "SluttReg", "Spm56", SluttReg_Spm56_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm57", "SluttReg", "Spm57", SluttReg_Spm57_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm58", "SluttReg", "Spm58", SluttReg_Spm58_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm59", "SluttReg", "Spm59", SluttReg_Spm59_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Spm60", "SluttReg", "Spm60", SluttReg_Spm60_MaxLength));
            // Komm51 to Komm60 close the numbered series and mirror Spm51 to Spm60, just as Komm1
            // to Komm50 mirror the first fifty Spm rules.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm51", "SluttReg", "Komm51", SluttReg_Komm51_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm52", "SluttReg", "Komm52", SluttReg_Komm52_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm53", "SluttReg", "Komm53", SluttReg_Komm53_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm54", "SluttReg", "Komm54", SluttReg_Komm54_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm55", "SluttReg", "Komm55", SluttReg_Komm55_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm56", "SluttReg", "Komm56", SluttReg_Komm56_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm57", "SluttReg", "Komm57", SluttReg_Komm57_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm58", "SluttReg", "Komm58", SluttReg_Komm58_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm59", "SluttReg", "Komm59", SluttReg_Komm59_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "Komm60", "SluttReg", "Komm60", SluttReg_Komm60_MaxLength));
            // SluttReg's KB1 and KB2 rules are the last SluttReg rules. SluttReg has no Fase rule,
            // unlike Beskrivelse, Document, Materiell, TidAnnet and Timeliste.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "KB1", "SluttReg", "KB1", SluttReg_KB1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SluttReg), "KB2", "SluttReg", "KB2", SluttReg_KB2_MaxLength));
            // SyncBestilling gets fourteen rules. They cover Bestilling's fields, with the date
            // spelled "BestiltDato", plus Navn, UnikID and LevAdr2, which Bestilling has no rules
            // for. UnikID and LevAdr2 come after Referanse, so the shared fields do not line up by
            // position with Bestilling's run.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncBestilling), "BestiltDato", "SyncBestilling", "BestiltDato", SyncBestilling_BestiltDato_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncBestilling), "Navn", "SyncBestilling", "Navn", SyncBestilling_Navn_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncBestilling), "LevGrossist", "SyncBestilling", "LevGrossist", SyncBestilling_LevGrossist_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncBestilling), "LevNavn", "SyncBestilling", "LevNavn", SyncBestilling_LevNavn_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncBestilling), "LevAdr1", "SyncBestilling", "LevAdr1", SyncBestilling_LevAdr1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncBestilling), "LevPostNr", "SyncBestilling", "LevPostNr", SyncBestilling_LevPostNr_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncBestilling), "LevPostSted", "SyncBestilling", "LevPostSted", SyncBestilling_LevPostSted_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncBestilling), "LevMerkes", "SyncBestilling", "LevMerkes", SyncBestilling_LevMerkes_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncBestilling), "GrossistProsjekt", "SyncBestilling", "GrossistProsjekt", SyncBestilling_GrossistProsjekt_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncBestilling), "Referanse", "SyncBestilling", "Referanse", SyncBestilling_Referanse_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncBestilling), "UnikID", "SyncBestilling", "UnikID", SyncBestilling_UnikID_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncBestilling), "LevDato", "SyncBestilling", "LevDato", SyncBestilling_LevDato_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncBestilling), "TransportMelding", "SyncBestilling", "TransportMelding", SyncBestilling_TransportMelding_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncBestilling), "LevAdr2", "SyncBestilling", "LevAdr2", SyncBestilling_LevAdr2_MaxLength));
            // SyncMottak repeats SyncBestilling's fourteen field names in the same order. Its own
            // constants hold different values for four of them, so the two runs cannot be merged
            // by sharing constants.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncMottak), "BestiltDato", "SyncMottak", "BestiltDato", SyncMottak_BestiltDato_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncMottak), "Navn", "SyncMottak", "Navn", SyncMottak_Navn_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncMottak), "LevGrossist", "SyncMottak", "LevGrossist", SyncMottak_LevGrossist_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncMottak), "LevNavn", "SyncMottak", "LevNavn", SyncMottak_LevNavn_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncMottak), "LevAdr1", "SyncMottak", "LevAdr1", SyncMottak_LevAdr1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncMottak), "LevPostNr", "SyncMottak", "LevPostNr", SyncMottak_LevPostNr_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncMottak), "LevPostSted", "SyncMottak", "LevPostSted", SyncMottak_LevPostSted_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncMottak), "LevMerkes", "SyncMottak", "LevMerkes", SyncMottak_LevMerkes_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncMottak), "GrossistProsjekt", "SyncMottak", "GrossistProsjekt", SyncMottak_GrossistProsjekt_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncMottak), "Referanse", "SyncMottak", "Referanse", SyncMottak_Referanse_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncMottak), "UnikID", "SyncMottak", "UnikID", SyncMottak_UnikID_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncMottak), "LevDato", "SyncMottak", "LevDato", SyncMottak_LevDato_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncMottak), "TransportMelding", "SyncMottak", "TransportMelding", SyncMottak_TransportMelding_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncMottak), "LevAdr2", "SyncMottak", "LevAdr2", SyncMottak_LevAdr2_MaxLength));
            // TidAnnet gets nineteen rules. It is the only type whose local id field is spelled
            // "LokalID" with a capital D; Timeliste uses "LokalId". The two strings differ in case
            // for a case-sensitive comparison.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TidAnnet), "Dato", "TidAnnet", "Dato", TidAnnet_Dato_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TidAnnet), "KB1", "TidAnnet", "KB1", TidAnnet_KB1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TidAnnet), "KB2", "TidAnnet", "KB2", TidAnnet_KB2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TidAnnet), "Fase", "TidAnnet", "Fase", TidAnnet_Fase_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TidAnnet), "LokalID", "TidAnnet", "LokalID", TidAnnet_LokalID_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TidAnnet), "Info", "TidAnnet", "Info", TidAnnet_Info_MaxLength));
            // TidFra, TidTil, Formal, BesokHvem, AdresseFra, KjorebokInfo and AdresseTil follow in
            // the same order on Timeliste further down, each with its own Timeliste constant.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TidAnnet), "TidFra", "TidAnnet", "TidFra", TidAnnet_TidFra_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TidAnnet), "TidTil", "TidAnnet", "TidTil", TidAnnet_TidTil_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TidAnnet), "Formal", "TidAnnet", "Formal", TidAnnet_Formal_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TidAnnet), "BesokHvem", "TidAnnet", "BesokHvem", TidAnnet_BesokHvem_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TidAnnet), "AdresseFra", "TidAnnet", "AdresseFra", TidAnnet_AdresseFra_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TidAnnet), "KjorebokInfo", "TidAnnet", "KjorebokInfo", TidAnnet_KjorebokInfo_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TidAnnet), "AdresseTil", "TidAnnet", "AdresseTil", TidAnnet_AdresseTil_MaxLength));
            // StartTid, SluttTid, ReellStartTid and ReellSluttTid are four time fields, and the
            // same four names appear on Timeliste. Like the date fields of other types, they go
            // through a length rule here.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TidAnnet), "StartTid", "TidAnnet", "StartTid", TidAnnet_StartTid_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TidAnnet), "SluttTid", "TidAnnet", "SluttTid", TidAnnet_SluttTid_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TidAnnet), "ReellStartTid", "TidAnnet", "ReellStartTid", TidAnnet_ReellStartTid_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TidAnnet), "ReellSluttTid", "TidAnnet", "ReellSluttTid", TidAnnet_ReellSluttTid_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TidAnnet), "PassasjerNavnKm", "TidAnnet", "PassasjerNavnKm", TidAnnet_PassasjerNavnKm_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TidAnnet), "TilhengerKommentar", "TidAnnet", "TilhengerKommentar", TidAnnet_TilhengerKommentar_MaxLength));
            // Timeliste gets twenty-six rules. It shares nineteen field names with TidAnnet;
            // LokalId differs only in case. It adds seven names TidAnnet lacks: KundeNavn,
            // Ordrenummer, Arbeidssted, KB1Beskrivelse, KB2Beskrivelse, FaseBeskrivelse and
            // RejectReason. Its KB1, KB2 and Fase rules come near the end of its run, whereas
            // TidAnnet adds them right after Dato.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "Dato", "Timeliste", "Dato", Timeliste_Dato_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "LokalId", "Timeliste", "LokalId", Timeliste_LokalId_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "KundeNavn", "Timeliste", "KundeNavn", Timeliste_KundeNavn_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "Info", "Timeliste", "Info", Timeliste_Info_MaxLength));
            // Ordrenummer and Arbeidssted match field names on Ordre, but these rules refer to
            // Timeliste and use Timeliste's constants, which do not all equal Ordre's.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "Ordrenummer", "Timeliste", "Ordrenummer", Timeliste_Ordrenummer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "Arbeidssted", "Timeliste", "Arbeidssted", Timeliste_Arbeidssted_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "TidFra", "Timeliste", "TidFra", Timeliste_TidFra_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "TidTil", "Timeliste", "TidTil", Timeliste_TidTil_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "Formal", "Timeliste", "Formal", Timeliste_Formal_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "BesokHvem", "Timeliste", "BesokHvem", Timeliste_BesokHvem_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "AdresseFra", "Timeliste", "AdresseFra", Timeliste_AdresseFra_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "KjorebokInfo", "Timeliste", "KjorebokInfo", Timeliste_KjorebokInfo_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "AdresseTil", "Timeliste", "AdresseTil", Timeliste_AdresseTil_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "StartTid", "Timeliste", "StartTid", Timeliste_StartTid_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "SluttTid", "Timeliste", "SluttTid", Timeliste_SluttTid_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "ReellStartTid", "Timeliste", "ReellStartTid", Timeliste_ReellStartTid_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "ReellSluttTid", "Timeliste", "ReellSluttTid", Timeliste_ReellSluttTid_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "PassasjerNavnKm", "Timeliste", "PassasjerNavnKm", Timeliste_PassasjerNavnKm_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "TilhengerKommentar", "Timeliste", "TilhengerKommentar", Timeliste_TilhengerKommentar_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "KB1", "Timeliste", "KB1", Timeliste_KB1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "KB2", "Timeliste", "KB2", Timeliste_KB2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "Fase", "Timeliste", "Fase", Timeliste_Fase_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "KB1Beskrivelse", "Timeliste", "KB1Beskrivelse", Timeliste_KB1Beskrivelse_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "KB2Beskrivelse", "Timeliste", "KB2Beskrivelse", Timeliste_KB2Beskrivelse_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "FaseBeskrivelse", "Timeliste", "FaseBeskrivelse", Timeliste_FaseBeskrivelse_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Timeliste), "RejectReason", "Timeliste", "RejectReason", Timeliste_RejectReason_MaxLength));
            // TimerEvent gets five rules. Its order number field is "OrdreNummer" with a capital
            // N, while Ordre and Timeliste use "Ordrenummer". A case-sensitive match on one
            // spelling misses the other.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TimerEvent), "Date", "TimerEvent", "Date", TimerEvent_Date_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TimerEvent), "RealDate", "TimerEvent", "RealDate", TimerEvent_RealDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TimerEvent), "GPSTimestamp", "TimerEvent", "GPSTimestamp", TimerEvent_GPSTimestamp_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TimerEvent), "OrdreNummer", "TimerEvent", "OrdreNummer", TimerEvent_OrdreNummer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(TimerEvent), "KundeNavn", "TimerEvent", "KundeNavn", TimerEvent_KundeNavn_MaxLength));
            // Kunde gets three rules. Its organisation number field is "Orgnummer" with a
            // lower-case n; Ordre uses "OrgNummer" and "C2_OrgNummer".
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Kunde), "KundeNavn", "Kunde", "KundeNavn", Kunde_KundeNavn_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Kunde), "AdresseNavn", "Kunde", "AdresseNavn", Kunde_AdresseNavn_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Kunde), "Orgnummer", "Kunde", "Orgnummer", Kunde_Orgnummer_MaxLength));
            // MaterialInstallation starts its 33-rule run. The field names and their order are
            // identical to Installation's, and only the Type, the third argument and the constant
            // names change from row to row.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "IdBaksystem", "MaterialInstallation", "IdBaksystem", MaterialInstallation_IdBaksystem_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "InstallationName", "MaterialInstallation", "InstallationName", MaterialInstallation_InstallationName_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "InstalledDate", "MaterialInstallation", "InstalledDate", MaterialInstallation_InstalledDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "LastServiceDate", "MaterialInstallation", "LastServiceDate", MaterialInstallation_LastServiceDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "LastRepairDate", "MaterialInstallation", "LastRepairDate", MaterialInstallation_LastRepairDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "ScanningValue", "MaterialInstallation", "ScanningValue", MaterialInstallation_ScanningValue_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "WarrantyStartDate", "MaterialInstallation", "WarrantyStartDate", MaterialInstallation_WarrantyStartDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "KundeNavn", "MaterialInstallation", "KundeNavn", MaterialInstallation_KundeNavn_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "KundeId", "MaterialInstallation", "KundeId", MaterialInstallation_KundeId_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "Adresse1", "MaterialInstallation", "Adresse1", MaterialInstallation_Adresse1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "Gatenummer", "MaterialInstallation", "Gatenummer", MaterialInstallation_Gatenummer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "Adresse2", "MaterialInstallation", "Adresse2", MaterialInstallation_Adresse2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "Postnummer", "MaterialInstallation", "Postnummer", MaterialInstallation_Postnummer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "Poststed", "MaterialInstallation", "Poststed", MaterialInstallation_Poststed_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "AdresseNavn", "MaterialInstallation", "AdresseNavn", MaterialInstallation_AdresseNavn_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "Adresse3", "MaterialInstallation", "Adresse3", MaterialInstallation_Adresse3_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "Adresse4", "MaterialInstallation", "Adresse4", MaterialInstallation_Adresse4_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "Land", "MaterialInstallation", "Land", MaterialInstallation_Land_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "Manufacturer", "MaterialInstallation", "Manufacturer", MaterialInstallation_Manufacturer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "ManufacturingDate", "MaterialInstallation", "ManufacturingDate", MaterialInstallation_ManufacturingDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "Model", "MaterialInstallation", "Model", MaterialInstallation_Model_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "SerialNumber", "MaterialInstallation", "SerialNumber", MaterialInstallation_SerialNumber_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "Comment", "MaterialInstallation", "Comment", MaterialInstallation_Comment_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "EquipmentPlaced", "MaterialInstallation", "EquipmentPlaced", MaterialInstallation_EquipmentPlaced_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "EquipmentServes", "MaterialInstallation", "EquipmentServes", MaterialInstallation_EquipmentServes_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "DefaultKunderefRO", "MaterialInstallation", "DefaultKunderefRO", MaterialInstallation_DefaultKunderefRO_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "DefaultHovedordreRO", "MaterialInstallation", "DefaultHovedordreRO", MaterialInstallation_DefaultHovedordreRO_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "DefaultRekvisisjonRO", "MaterialInstallation", "DefaultRekvisisjonRO", MaterialInstallation_DefaultRekvisisjonRO_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "DefaultMeldingRO", "MaterialInstallation", "DefaultMeldingRO", MaterialInstallation_DefaultMeldingRO_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "PictureFilePath", "MaterialInstallation", "PictureFilePath", MaterialInstallation_PictureFilePath_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "ActiveServiceContractID", "MaterialInstallation", "ActiveServiceContractID", MaterialInstallation_ActiveServiceContractID_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "ActiveRepairContractID", "MaterialInstallation", "ActiveRepairContractID", MaterialInstallation_ActiveRepairContractID_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(MaterialInstallation), "LastCommentDateServer", "MaterialInstallation", "LastCommentDateServer", MaterialInstallation_LastCommentDateServer_MaxLength));
            // OrderContact gets six rules, all with English names: Name, Email, Telephone, Mobile,
            // Comment and Role.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderContact), "Name", "OrderContact", "Name", OrderContact_Name_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderContact), "Email", "OrderContact", "Email", OrderContact_Email_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderContact), "Telephone", "OrderContact", "Telephone", OrderContact_Telephone_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderContact), "Mobile", "OrderContact", "Mobile", OrderContact_Mobile_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderContact), "Comment", "OrderContact", "Comment", OrderContact_Comment_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(OrderContact), "Role", "OrderContact", "Role", OrderContact_Role_MaxLength));
            // QuickList has a single rule, for Name. QuickListItem's three rules are the last ones
            // in the method, not next to this one.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuickList), "Name", "QuickList", "Name", QuickList_Name_MaxLength));
            // QuoteOrder gets forty rules with English names. The customer address fields come
            // first and the workplace address fields after them, in the same order: AddressName,
            // Address1 to Address4, StreetNo, Postcode, Town and Country.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "IdBackoffice", "QuoteOrder", "IdBackoffice", QuoteOrder_IdBackoffice_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "Name", "QuoteOrder", "Name", QuoteOrder_Name_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "CustomerBackofficeId", "QuoteOrder", "CustomerBackofficeId", QuoteOrder_CustomerBackofficeId_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "CustomerName", "QuoteOrder", "CustomerName", QuoteOrder_CustomerName_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "CustomerAddressName", "QuoteOrder", "CustomerAddressName", QuoteOrder_CustomerAddressName_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "CustomerAddress1", "QuoteOrder", "CustomerAddress1", QuoteOrder_CustomerAddress1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "CustomerAddress2", "QuoteOrder", "CustomerAddress2", QuoteOrder_CustomerAddress2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "CustomerAddress3", "QuoteOrder", "CustomerAddress3", QuoteOrder_CustomerAddress3_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "CustomerAddress4", "QuoteOrder", "CustomerAddress4", QuoteOrder_CustomerAddress4_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "CustomerStreetNo", "QuoteOrder", "CustomerStreetNo", QuoteOrder_CustomerStreetNo_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "CustomerPostcode", "QuoteOrder", "CustomerPostcode", QuoteOrder_CustomerPostcode_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "CustomerTown", "QuoteOrder", "CustomerTown", QuoteOrder_CustomerTown_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "CustomerCountry", "QuoteOrder", "CustomerCountry", QuoteOrder_CustomerCountry_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "CustomerCompanyNo", "QuoteOrder", "CustomerCompanyNo", QuoteOrder_CustomerCompanyNo_MaxLength));
            // The workplace address rules repeat the customer address sequence in full, minus
            // CustomerCompanyNo, which has no workplace counterpart.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "WorkplaceAddressName", "QuoteOrder", "WorkplaceAddressName", QuoteOrder_WorkplaceAddressName_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "WorkplaceAddress1", "QuoteOrder", "WorkplaceAddress1", QuoteOrder_WorkplaceAddress1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "WorkplaceAddress2", "QuoteOrder", "WorkplaceAddress2", QuoteOrder_WorkplaceAddress2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "WorkplaceAddress3", "QuoteOrder", "WorkplaceAddress3", QuoteOrder_WorkplaceAddress3_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "WorkplaceAddress4", "QuoteOrder", "WorkplaceAddress4", QuoteOrder_WorkplaceAddress4_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "WorkplaceStreetNo", "QuoteOrder", "WorkplaceStreetNo", QuoteOrder_WorkplaceStreetNo_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "WorkplacePostcode", "QuoteOrder", "WorkplacePostcode", QuoteOrder_WorkplacePostcode_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "WorkplaceTown", "QuoteOrder", "WorkplaceTown", QuoteOrder_WorkplaceTown_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "WorkplaceCountry", "QuoteOrder", "WorkplaceCountry", QuoteOrder_WorkplaceCountry_MaxLength));
            // Grouping1DefaultValue to Grouping3DefaultValue are QuoteOrder fields.
            // QuoteOrderHoursAndCosts, QuoteOrderMaterial and VQuoteOrderMaterialList have plain
            // Grouping1 to Grouping3 rules of their own.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "Grouping1DefaultValue", "QuoteOrder", "Grouping1DefaultValue", QuoteOrder_Grouping1DefaultValue_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "Grouping2DefaultValue", "QuoteOrder", "Grouping2DefaultValue", QuoteOrder_Grouping2DefaultValue_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "Grouping3DefaultValue", "QuoteOrder", "Grouping3DefaultValue", QuoteOrder_Grouping3DefaultValue_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "CustomerSignatureName", "QuoteOrder", "CustomerSignatureName", QuoteOrder_CustomerSignatureName_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "CreateDate", "QuoteOrder", "CreateDate", QuoteOrder_CreateDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "StatusChangedDate", "QuoteOrder", "StatusChangedDate", QuoteOrder_StatusChangedDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "ValidUntil", "QuoteOrder", "ValidUntil", QuoteOrder_ValidUntil_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "RecipientName", "QuoteOrder", "RecipientName", QuoteOrder_RecipientName_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "RecipientEmail", "QuoteOrder", "RecipientEmail", QuoteOrder_RecipientEmail_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "RecipientPhone", "QuoteOrder", "RecipientPhone", QuoteOrder_RecipientPhone_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "PlannedStartDate", "QuoteOrder", "PlannedStartDate", QuoteOrder_PlannedStartDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "PlannedFinishDate", "QuoteOrder", "PlannedFinishDate", QuoteOrder_PlannedFinishDate_MaxLength));
            // CustomerReference, Requisition and MainOrder have English names; their limits are
            // declared with the QuoteOrder constants below. CustomerDefectDescription also appears
            // on Ordre, with a separate constant.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "CustomerReference", "QuoteOrder", "CustomerReference", QuoteOrder_CustomerReference_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "Requisition", "QuoteOrder", "Requisition", QuoteOrder_Requisition_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "MainOrder", "QuoteOrder", "MainOrder", QuoteOrder_MainOrder_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "CustomerDefectDescription", "QuoteOrder", "CustomerDefectDescription", QuoteOrder_CustomerDefectDescription_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrder), "SignatureDate", "QuoteOrder", "SignatureDate", QuoteOrder_SignatureDate_MaxLength));
            // QuoteOrderHoursAndCosts gets five rules: Info, the three Grouping fields and
            // CreationDate.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrderHoursAndCosts), "Info", "QuoteOrderHoursAndCosts", "Info", QuoteOrderHoursAndCosts_Info_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrderHoursAndCosts), "Grouping1", "QuoteOrderHoursAndCosts", "Grouping1", QuoteOrderHoursAndCosts_Grouping1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrderHoursAndCosts), "Grouping2", "QuoteOrderHoursAndCosts", "Grouping2", QuoteOrderHoursAndCosts_Grouping2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrderHoursAndCosts), "Grouping3", "QuoteOrderHoursAndCosts", "Grouping3", QuoteOrderHoursAndCosts_Grouping3_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrderHoursAndCosts), "CreationDate", "QuoteOrderHoursAndCosts", "CreationDate", QuoteOrderHoursAndCosts_CreationDate_MaxLength));
            // QuoteOrderMaterial gets ten rules. VQuoteOrderMaterialList, further down, repeats
            // the same ten names in the same order, each through its own constants.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrderMaterial), "ItemNr", "QuoteOrderMaterial", "ItemNr", QuoteOrderMaterial_ItemNr_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrderMaterial), "Description", "QuoteOrderMaterial", "Description", QuoteOrderMaterial_Description_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrderMaterial), "Unit", "QuoteOrderMaterial", "Unit", QuoteOrderMaterial_Unit_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrderMaterial), "Grouping1", "QuoteOrderMaterial", "Grouping1", QuoteOrderMaterial_Grouping1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrderMaterial), "Grouping2", "QuoteOrderMaterial", "Grouping2", QuoteOrderMaterial_Grouping2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrderMaterial), "Grouping3", "QuoteOrderMaterial", "Grouping3", QuoteOrderMaterial_Grouping3_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrderMaterial), "SerialNo", "QuoteOrderMaterial", "SerialNo", QuoteOrderMaterial_SerialNo_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrderMaterial), "ItemNr2", "QuoteOrderMaterial", "ItemNr2", QuoteOrderMaterial_ItemNr2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrderMaterial), "ItemGroup", "QuoteOrderMaterial", "ItemGroup", QuoteOrderMaterial_ItemGroup_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuoteOrderMaterial), "CreationDate", "QuoteOrderMaterial", "CreationDate", QuoteOrderMaterial_CreationDate_MaxLength));
            // ServiceTaskInstallation is the third 33-rule run with Installation's field names and
            // order. Keeping the three runs aligned means editing all three blocks of rows and all
            // three blocks of constants.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "IdBaksystem", "ServiceTaskInstallation", "IdBaksystem", ServiceTaskInstallation_IdBaksystem_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "InstallationName", "ServiceTaskInstallation", "InstallationName", ServiceTaskInstallation_InstallationName_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "InstalledDate", "ServiceTaskInstallation", "InstalledDate", ServiceTaskInstallation_InstalledDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "LastServiceDate", "ServiceTaskInstallation", "LastServiceDate", ServiceTaskInstallation_LastServiceDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "LastRepairDate", "ServiceTaskInstallation", "LastRepairDate", ServiceTaskInstallation_LastRepairDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "ScanningValue", "ServiceTaskInstallation", "ScanningValue", ServiceTaskInstallation_ScanningValue_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "WarrantyStartDate", "ServiceTaskInstallation", "WarrantyStartDate", ServiceTaskInstallation_WarrantyStartDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "KundeNavn", "ServiceTaskInstallation", "KundeNavn", ServiceTaskInstallation_KundeNavn_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "KundeId", "ServiceTaskInstallation", "KundeId", ServiceTaskInstallation_KundeId_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "Adresse1", "ServiceTaskInstallation", "Adresse1", ServiceTaskInstallation_Adresse1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "Gatenummer", "ServiceTaskInstallation", "Gatenummer", ServiceTaskInstallation_Gatenummer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "Adresse2", "ServiceTaskInstallation", "Adresse2", ServiceTaskInstallation_Adresse2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "Postnummer", "ServiceTaskInstallation", "Postnummer", ServiceTaskInstallation_Postnummer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "Poststed", "ServiceTaskInstallation", "Poststed", ServiceTaskInstallation_Poststed_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "AdresseNavn", "ServiceTaskInstallation", "AdresseNavn", ServiceTaskInstallation_AdresseNavn_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "Adresse3", "ServiceTaskInstallation", "Adresse3", ServiceTaskInstallation_Adresse3_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "Adresse4", "ServiceTaskInstallation", "Adresse4", ServiceTaskInstallation_Adresse4_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "Land", "ServiceTaskInstallation", "Land", ServiceTaskInstallation_Land_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "Manufacturer", "ServiceTaskInstallation", "Manufacturer", ServiceTaskInstallation_Manufacturer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "ManufacturingDate", "ServiceTaskInstallation", "ManufacturingDate", ServiceTaskInstallation_ManufacturingDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "Model", "ServiceTaskInstallation", "Model", ServiceTaskInstallation_Model_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "SerialNumber", "ServiceTaskInstallation", "SerialNumber", ServiceTaskInstallation_SerialNumber_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "Comment", "ServiceTaskInstallation", "Comment", ServiceTaskInstallation_Comment_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "EquipmentPlaced", "ServiceTaskInstallation", "EquipmentPlaced", ServiceTaskInstallation_EquipmentPlaced_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "EquipmentServes", "ServiceTaskInstallation", "EquipmentServes", ServiceTaskInstallation_EquipmentServes_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "DefaultKunderefRO", "ServiceTaskInstallation", "DefaultKunderefRO", ServiceTaskInstallation_DefaultKunderefRO_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "DefaultHovedordreRO", "ServiceTaskInstallation", "DefaultHovedordreRO", ServiceTaskInstallation_DefaultHovedordreRO_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "DefaultRekvisisjonRO", "ServiceTaskInstallation", "DefaultRekvisisjonRO", ServiceTaskInstallation_DefaultRekvisisjonRO_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "DefaultMeldingRO", "ServiceTaskInstallation", "DefaultMeldingRO", ServiceTaskInstallation_DefaultMeldingRO_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "PictureFilePath", "ServiceTaskInstallation", "PictureFilePath", ServiceTaskInstallation_PictureFilePath_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "ActiveServiceContractID", "ServiceTaskInstallation", "ActiveServiceContractID", ServiceTaskInstallation_ActiveServiceContractID_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "ActiveRepairContractID", "ServiceTaskInstallation", "ActiveRepairContractID", ServiceTaskInstallation_ActiveRepairContractID_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(ServiceTaskInstallation), "LastCommentDateServer", "ServiceTaskInstallation", "LastCommentDateServer", ServiceTaskInstallation_LastCommentDateServer_MaxLength));
            // SignedHours gets four rules: DateFrom, DateTo, SignatureDate and SignatureName.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SignedHours), "DateFrom", "SignedHours", "DateFrom", SignedHours_DateFrom_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SignedHours), "DateTo", "SignedHours", "DateTo", SignedHours_DateTo_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SignedHours), "SignatureDate", "SignedHours", "SignatureDate", SignedHours_SignatureDate_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SignedHours), "SignatureName", "SignedHours", "SignatureName", SignedHours_SignatureName_MaxLength));
            // SyncBestillingVare repeats BestillingVare's seven names in the same order. Its
            // VareNummer2 constant has a different value from BestillingVare's, so the two are not
            // interchangeable.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncBestillingVare), "VareNummer", "SyncBestillingVare", "VareNummer", SyncBestillingVare_VareNummer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncBestillingVare), "Beskrivelse", "SyncBestillingVare", "Beskrivelse", SyncBestillingVare_Beskrivelse_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncBestillingVare), "Enhet", "SyncBestillingVare", "Enhet", SyncBestillingVare_Enhet_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncBestillingVare), "VareNummer2", "SyncBestillingVare", "VareNummer2", SyncBestillingVare_VareNummer2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncBestillingVare), "VareGruppe", "SyncBestillingVare", "VareGruppe", SyncBestillingVare_VareGruppe_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncBestillingVare), "URL", "SyncBestillingVare", "URL", SyncBestillingVare_URL_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncBestillingVare), "OriginalVareNummer", "SyncBestillingVare", "OriginalVareNummer", SyncBestillingVare_OriginalVareNummer_MaxLength));
            // SyncLagerEndring gets six rules: the six item fields shared with BestillingVare and
            // EgetLager, with neither OriginalVareNummer nor DatoSistBrukt.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncLagerEndring), "VareNummer", "SyncLagerEndring", "VareNummer", SyncLagerEndring_VareNummer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncLagerEndring), "Beskrivelse", "SyncLagerEndring", "Beskrivelse", SyncLagerEndring_Beskrivelse_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncLagerEndring), "Enhet", "SyncLagerEndring", "Enhet", SyncLagerEndring_Enhet_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncLagerEndring), "VareNummer2", "SyncLagerEndring", "VareNummer2", SyncLagerEndring_VareNummer2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncLagerEndring), "VareGruppe", "SyncLagerEndring", "VareGruppe", SyncLagerEndring_VareGruppe_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncLagerEndring), "URL", "SyncLagerEndring", "URL", SyncLagerEndring_URL_MaxLength));
            // SyncMottakVare repeats BestillingVare's seven names in the same order, and its
            // constants below carry the same seven values as BestillingVare's.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncMottakVare), "VareNummer", "SyncMottakVare", "VareNummer", SyncMottakVare_VareNummer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncMottakVare), "Beskrivelse", "SyncMottakVare", "Beskrivelse", SyncMottakVare_Beskrivelse_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncMottakVare), "Enhet", "SyncMottakVare", "Enhet", SyncMottakVare_Enhet_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncMottakVare), "VareNummer2", "SyncMottakVare", "VareNummer2", SyncMottakVare_VareNummer2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncMottakVare), "VareGruppe", "SyncMottakVare", "VareGruppe", SyncMottakVare_VareGruppe_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncMottakVare), "URL", "SyncMottakVare", "URL", SyncMottakVare_URL_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncMottakVare), "OriginalVareNummer", "SyncMottakVare", "OriginalVareNummer", SyncMottakVare_OriginalVareNummer_MaxLength));
            // SyncLagerStatus has EgetLager's seven names in EgetLager's order, including
            // DatoSistBrukt, but its VareNummer2 constant differs from EgetLager's.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncLagerStatus), "VareNummer", "SyncLagerStatus", "VareNummer", SyncLagerStatus_VareNummer_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncLagerStatus), "Beskrivelse", "SyncLagerStatus", "Beskrivelse", SyncLagerStatus_Beskrivelse_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncLagerStatus), "Enhet", "SyncLagerStatus", "Enhet", SyncLagerStatus_Enhet_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncLagerStatus), "VareNummer2", "SyncLagerStatus", "VareNummer2", SyncLagerStatus_VareNummer2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncLagerStatus), "VareGruppe", "SyncLagerStatus", "VareGruppe", SyncLagerStatus_VareGruppe_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncLagerStatus), "URL", "SyncLagerStatus", "URL", SyncLagerStatus_URL_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(SyncLagerStatus), "DatoSistBrukt", "SyncLagerStatus", "DatoSistBrukt", SyncLagerStatus_DatoSistBrukt_MaxLength));
            // VQuoteOrderMaterialList repeats QuoteOrderMaterial's ten names, and its constants
            // below carry the same values.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(VQuoteOrderMaterialList), "ItemNr", "VQuoteOrderMaterialList", "ItemNr", VQuoteOrderMaterialList_ItemNr_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(VQuoteOrderMaterialList), "Description", "VQuoteOrderMaterialList", "Description", VQuoteOrderMaterialList_Description_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(VQuoteOrderMaterialList), "Unit", "VQuoteOrderMaterialList", "Unit", VQuoteOrderMaterialList_Unit_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(VQuoteOrderMaterialList), "Grouping1", "VQuoteOrderMaterialList", "Grouping1", VQuoteOrderMaterialList_Grouping1_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(VQuoteOrderMaterialList), "Grouping2", "VQuoteOrderMaterialList", "Grouping2", VQuoteOrderMaterialList_Grouping2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(VQuoteOrderMaterialList), "Grouping3", "VQuoteOrderMaterialList", "Grouping3", VQuoteOrderMaterialList_Grouping3_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(VQuoteOrderMaterialList), "SerialNo", "VQuoteOrderMaterialList", "SerialNo", VQuoteOrderMaterialList_SerialNo_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(VQuoteOrderMaterialList), "ItemNr2", "VQuoteOrderMaterialList", "ItemNr2", VQuoteOrderMaterialList_ItemNr2_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(VQuoteOrderMaterialList), "ItemGroup", "VQuoteOrderMaterialList", "ItemGroup", VQuoteOrderMaterialList_ItemGroup_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(VQuoteOrderMaterialList), "CreationDate", "VQuoteOrderMaterialList", "CreationDate", VQuoteOrderMaterialList_CreationDate_MaxLength));
            // Plukkliste has a single rule, for Referanse.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(Plukkliste), "Referanse", "Plukkliste", "Referanse", Plukkliste_Referanse_MaxLength));
            // QuickListItem's three rules are the last added. After the Info rule on the final
            // row, the list holds 598 rules.
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuickListItem), "StartTime", "QuickListItem", "StartTime", QuickListItem_StartTime_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuickListItem), "StopTime", "QuickListItem", "StopTime", QuickListItem_StopTime_MaxLength));
            FieldLengthValidationRules.Add(new FieldLengthValidationRule(typeof(QuickListItem), "Info", "QuickListItem", "Info", QuickListItem_Info_MaxLength));
        }

        /// <summary>
        /// These limits are const, so the compiler copies their values into any code that
        /// references them, including code in other assemblies. Such assemblies keep the old number
        /// until they are rebuilt. Because const values are fixed at compile time, declaring them
        /// after Initialize makes no difference. Each name is built as Type_Field_MaxLength, where
        /// Field follows the fourth rule argument, and the constants are declared in the same order
        /// as the rules. Appointment's four date-named fields all take 255.
        /// </summary>
        public const int Appointment_StartDate_MaxLength = 255;
        public const int Appointment_FinishDate_MaxLength = 255;
        /// <summary>
        /// Subject and Location take 256 while the date fields take 255, so Appointment has two
        /// different limits for its shorter fields. Description, at 512, is twice Location's limit.
        /// </summary>
        public const int Appointment_Subject_MaxLength = 256;
        public const int Appointment_Location_MaxLength = 256;
        public const int Appointment_Description_MaxLength = 512;
        public const int Appointment_ActualStartDate_MaxLength = 255;
        public const int Appointment_ActualEndDate_MaxLength = 255;
        /// <summary>
        /// Beskrivelse's KB1, KB2 and Fase take 20, the same value used by Materiell, TidAnnet,
        /// Timeliste and Ordre's Std_ fields, while Document and SluttReg use 50. Tekst takes 4096,
        /// the only use of that value in the table.
        /// </summary>
        public const int Beskrivelse_Dato_MaxLength = 255;
        public const int Beskrivelse_Tekst_MaxLength = 4096;
        public const int Beskrivelse_KB1_MaxLength = 20;
        public const int Beskrivelse_KB2_MaxLength = 20;
        public const int Beskrivelse_Fase_MaxLength = 20;
        public const int Beskrivelse_EndretDato_MaxLength = 255;
        /// <summary>
        /// BestilltDato, LevDato and TransportMelding take 255. The seven fields from LevGrossist
        /// to GrossistProsjekt all take 8192, the largest value in the table, and Referanse is held
        /// to 30. A rule for Bestilling and LevNavn therefore carries 8192, while one for
        /// Bestilling and Referanse carries 30.
        /// </summary>
        public const int Bestilling_BestilltDato_MaxLength = 255;
        public const int Bestilling_LevGrossist_MaxLength = 8192;
        public const int Bestilling_LevNavn_MaxLength = 8192;
        public const int Bestilling_LevAdr1_MaxLength = 8192;
        public const int Bestilling_LevPostNr_MaxLength = 8192;
        public const int Bestilling_LevPostSted_MaxLength = 8192;
        public const int Bestilling_LevMerkes_MaxLength = 8192;
        public const int Bestilling_GrossistProsjekt_MaxLength = 8192;
        public const int Bestilling_Referanse_MaxLength = 30;
        public const int Bestilling_LevDato_MaxLength = 255;
        public const int Bestilling_TransportMelding_MaxLength = 255;
        /// <summary>
        /// BestillingVare's Beskrivelse takes 110. That value appears only on the item description
        /// fields: Beskrivelse on the item types and Description on QuoteOrderMaterial and
        /// VQuoteOrderMaterialList. Enhet takes 4. VareNummer2, VareGruppe and OriginalVareNummer
        /// take 50, while VareNummer and URL take 255.
        /// </summary>
        public const int BestillingVare_VareNummer_MaxLength = 255;
        public const int BestillingVare_Beskrivelse_MaxLength = 110;
        public const int BestillingVare_Enhet_MaxLength = 4;
        public const int BestillingVare_VareNummer2_MaxLength = 50;
        public const int BestillingVare_VareGruppe_MaxLength = 50;
        public const int BestillingVare_URL_MaxLength = 255;
        public const int BestillingVare_OriginalVareNummer_MaxLength = 50;
        /// <summary>
        /// Document's Name takes 100, Comment and FilePath 256, DocDate 255, KB1, KB2 and Fase 50,
        /// and AssetID and AssetPropertyID 20. So Document's KB fields allow two and a half times
        /// the 20 allowed on Beskrivelse.
        /// </summary>
        public const int Document_Name_MaxLength = 100;
        public const int Document_Comment_MaxLength = 256;
        public const int Document_FilePath_MaxLength = 256;
        public const int Document_DocDate_MaxLength = 255;
        public const int Document_KB1_MaxLength = 50;
        public const int Document_KB2_MaxLength = 50;
        public const int Document_Fase_MaxLength = 50;
        public const int Document_AssetID_MaxLength = 20;
        public const int Document_AssetPropertyID_MaxLength = 20;
        /// <summary>
        /// EgetLager gives VareNummer2 255 and VareGruppe 20. BestillingVare gives both 50. So a
        /// VareNummer2 value of 100 characters is within EgetLager's limit but over
        /// BestillingVare's, and a 30-character VareGruppe is the reverse.
        /// </summary>
        public const int EgetLager_VareNummer_MaxLength = 255;
        public const int EgetLager_Beskrivelse_MaxLength = 110;
        public const int EgetLager_Enhet_MaxLength = 4;
        public const int EgetLager_VareNummer2_MaxLength = 255;
        public const int EgetLager_VareGruppe_MaxLength = 20;
        public const int EgetLager_URL_MaxLength = 255;
        public const int EgetLager_DatoSistBrukt_MaxLength = 255;
        /// <summary>
        /// EquipmentComment's CommentMessage takes 1024. That value also appears for KjorebokInfo
        /// and PassasjerNavnKm on TidAnnet and Timeliste, and for Timeliste's Arbeidssted.
        /// </summary>
        public const int EquipmentComment_CommentMessage_MaxLength = 1024;
        public const int EquipmentComment_CreationDate_MaxLength = 255;
        /// <summary>
        /// Favorittvare's Enhet takes 10, while BestillingVare, EgetLager, Materiell and the Sync
        /// item types take 4. Both Varenummer fields take 255, Varegruppe 50 and Beskrivelse the
        /// shared 110.
        /// </summary>
        public const int Favorittvare_Varenummer_MaxLength = 255;
        public const int Favorittvare_Varenummer2_MaxLength = 255;
        public const int Favorittvare_Varegruppe_MaxLength = 50;
        public const int Favorittvare_Beskrivelse_MaxLength = 110;
        public const int Favorittvare_Enhet_MaxLength = 10;
        public const int Favorittvare_Datolagttil_MaxLength = 255;
        public const int Favorittvare_URL_MaxLength = 255;
        /// <summary>
        /// Installation's address limits match Ordre's: Adresse1 and Adresse2 40, Adresse3 and
        /// Adresse4 50, Gatenummer 10, Postnummer 10, Poststed 30, AdresseNavn 60, Land 5.
        /// IdBaksystem and KundeId take 20, KundeNavn 40, and the date and scanning fields 255.
        /// </summary>
        public const int Installation_IdBaksystem_MaxLength = 20;
        public const int Installation_InstallationName_MaxLength = 255;
        public const int Installation_InstalledDate_MaxLength = 255;
        public const int Installation_LastServiceDate_MaxLength = 255;
        public const int Installation_LastRepairDate_MaxLength = 255;
        public const int Installation_ScanningValue_MaxLength = 255;
        public const int Installation_WarrantyStartDate_MaxLength = 255;
        public const int Installation_KundeNavn_MaxLength = 40;
        public const int Installation_KundeId_MaxLength = 20;
        public const int Installation_Adresse1_MaxLength = 40;
        public const int Installation_Gatenummer_MaxLength = 10;
        public const int Installation_Adresse2_MaxLength = 40;
        public const int Installation_Postnummer_MaxLength = 10;
        public const int Installation_Poststed_MaxLength = 30;
        public const int Installation_AdresseNavn_MaxLength = 60;
        public const int Installation_Adresse3_MaxLength = 50;
        public const int Installation_Adresse4_MaxLength = 50;
        public const int Installation_Land_MaxLength = 5;
        /// <summary>
        /// Manufacturer, ManufacturingDate, Model and SerialNumber all take 255. The equivalent
        /// block on MaterialInstallation and ServiceTaskInstallation carries the same numbers.
        /// </summary>
        public const int Installation_Manufacturer_MaxLength = 255;
        public const int Installation_ManufacturingDate_MaxLength = 255;
        public const int Installation_Model_MaxLength = 255;
        public const int Installation_SerialNumber_MaxLength = 255;
        /// <summary>
        /// Comment takes 8192, but EquipmentPlaced and EquipmentServes take 8000. Those two fields
        /// on the three installation types are the only places 8000 appears; every other large
        /// field uses 8192.
        /// </summary>
        public const int Installation_Comment_MaxLength = 8192;
        public const int Installation_EquipmentPlaced_MaxLength = 8000;
        public const int Installation_EquipmentServes_MaxLength = 8000;
        /// <summary>
        /// The three Default...RO reference fields take 50 and DefaultMeldingRO takes 8192. Those
        /// numbers equal Ordre's Kunderef, Hovedordre and Rekvisisjon at 50 and Melding at 8192,
        /// though each is a separate constant.
        /// </summary>
        public const int Installation_DefaultKunderefRO_MaxLength = 50;
        public const int Installation_DefaultHovedordreRO_MaxLength = 50;
        public const int Installation_DefaultRekvisisjonRO_MaxLength = 50;
        public const int Installation_DefaultMeldingRO_MaxLength = 8192;
        /// <summary>
        /// PictureFilePath takes 256, the same as Document's FilePath and OrderTask's two picture
        /// fields. The two contract id fields take 20, and LastCommentDateServer 255.
        /// </summary>
        public const int Installation_PictureFilePath_MaxLength = 256;
        public const int Installation_ActiveServiceContractID_MaxLength = 20;
        public const int Installation_ActiveRepairContractID_MaxLength = 20;
        public const int Installation_LastCommentDateServer_MaxLength = 255;
        /// <summary>
        /// The Materiell constants follow the fourth rule argument's spelling, so the item number
        /// limit is Materiell_Varenummer_MaxLength, not Materiell_VareNummer_MaxLength. Dato and
        /// Varenummer take 255, Beskrivelse 110, Enhet 4, and KB1, KB2 and Fase 20. Referanse takes
        /// 30, matching Bestilling.
        /// </summary>
        public const int Materiell_Dato_MaxLength = 255;
        public const int Materiell_Varenummer_MaxLength = 255;
        public const int Materiell_Beskrivelse_MaxLength = 110;
        public const int Materiell_Enhet_MaxLength = 4;
        public const int Materiell_KB1_MaxLength = 20;
        public const int Materiell_KB2_MaxLength = 20;
        public const int Materiell_Fase_MaxLength = 20;
        public const int Materiell_Referanse_MaxLength = 30;
        /// <summary>
        /// Serienummer takes 2048. That value appears only here, on SluttReg's Sluttkommentar, and
        /// on SerialNo for QuoteOrderMaterial and VQuoteOrderMaterialList.
        /// </summary>
        public const int Materiell_Serienummer_MaxLength = 2048;
        /// <summary>
        /// Varenummer2 takes 255 and Varegruppe 20, the same pair of values as EgetLager, not
        /// BestillingVare's 50 and 50. BestillingGrossistID and BestillingID take 20.
        /// </summary>
        public const int Materiell_Varenummer2_MaxLength = 255;
        public const int Materiell_Varegruppe_MaxLength = 20;
        public const int Materiell_BestillingGrossistID_MaxLength = 20;
        public const int Materiell_BestillingID_MaxLength = 20;
        /// <summary>
        /// BestillingLinjeNummer takes 6. Only Enhet and Unit at 4 and the Land and Country fields
        /// at 5 are smaller, so this is the only use of 6 in the table.
        /// </summary>
        public const int Materiell_BestillingLinjeNummer_MaxLength = 6;
        /// <summary>
        /// All ten EkstraPlukk values and labels take 50. They are declared in the same mixed order
        /// as their rules: values 1 to 3, labels 1 to 3, values 4 and 5, labels 4 and 5.
        /// </summary>
        public const int Materiell_EkstraPlukk1_MaxLength = 50;
        public const int Materiell_EkstraPlukk2_MaxLength = 50;
        public const int Materiell_EkstraPlukk3_MaxLength = 50;
        public const int Materiell_EkstraPlukk1Label_MaxLength = 50;
        public const int Materiell_EkstraPlukk2Label_MaxLength = 50;
        public const int Materiell_EkstraPlukk3Label_MaxLength = 50;
        public const int Materiell_EkstraPlukk4_MaxLength = 50;
        public const int Materiell_EkstraPlukk5_MaxLength = 50;
        public const int Materiell_EkstraPlukk4Label_MaxLength = 50;
        public const int Materiell_EkstraPlukk5Label_MaxLength = 50;
        /// <summary>
        /// OrderEvent's two time fields take 255, EventName and Description 8192, and TemplateName
        /// 40.
        /// </summary>
        public const int OrderEvent_SpecificEventTime_MaxLength = 255;
        public const int OrderEvent_StatusChangedDate_MaxLength = 255;
        public const int OrderEvent_EventName_MaxLength = 8192;
        public const int OrderEvent_Description_MaxLength = 8192;
        public const int OrderEvent_TemplateName_MaxLength = 40;
        /// <summary>
        /// OrderTask's Comment, TaskListInstruction and TaskInstruction take 8192. TaskDate,
        /// TaskListName, TaskListDescription, the two URL fields, TaskName and Result take 255. The
        /// two picture file fields take 256, and MeasuringUnit 50.
        /// </summary>
        public const int OrderTask_Comment_MaxLength = 8192;
        public const int OrderTask_TaskDate_MaxLength = 255;
        public const int OrderTask_TaskListName_MaxLength = 255;
        public const int OrderTask_TaskListDescription_MaxLength = 255;
        public const int OrderTask_TaskListInstruction_MaxLength = 8192;
        public const int OrderTask_TaskListInstructionURL_MaxLength = 255;
        public const int OrderTask_TaskName_MaxLength = 255;
        public const int OrderTask_TaskInstruction_MaxLength = 8192;
        public const int OrderTask_TaskInstructionURL_MaxLength = 255;
        public const int OrderTask_MeasuringUnit_MaxLength = 50;
        public const int OrderTask_PictureFile_MaxLength = 256;
        public const int OrderTask_TaskInstructionPictureFile_MaxLength = 256;
        public const int OrderTask_Result_MaxLength = 255;
        /// <summary>
        /// Ordrenummer takes 20, the same value as Timeliste's Ordrenummer and TimerEvent's
        /// OrdreNummer. Arbeidssted takes 40, while Timeliste's Arbeidssted takes 1024. A
        /// 100-character Arbeidssted is within the limit on Timeliste but not on Ordre.
        /// </summary>
        public const int Ordre_Ordrenummer_MaxLength = 20;
        public const int Ordre_Arbeidssted_MaxLength = 40;
        public const int Ordre_OrdreDato_MaxLength = 255;
        public const int Ordre_StartDato_MaxLength = 255;
        /// <summary>
        /// Melding is the first of thirteen Ordre fields that take 8192. The others are
        /// SluttKommentar, NavnHovedansvarlig, Komm1, NyeKB1 to NyeKB3, NyeDeltagere,
        /// KundeKommentar, AndreDeltagere, CustomerDefectDescription, Temp and OrderName.
        /// </summary>
        public const int Ordre_Melding_MaxLength = 8192;
        /// <summary>
        /// KundeNavn, Kontakt, Adresse1 and Adresse2 take 40, Postnr 10, Poststed 30, and both
        /// phone fields 20. The Arb-prefixed and C2_-prefixed counterparts use the same values,
        /// each through its own constant.
        /// </summary>
        public const int Ordre_KundeNavn_MaxLength = 40;
        public const int Ordre_Kontakt_MaxLength = 40;
        public const int Ordre_Adresse1_MaxLength = 40;
        public const int Ordre_Adresse2_MaxLength = 40;
        public const int Ordre_Postnr_MaxLength = 10;
        public const int Ordre_Poststed_MaxLength = 30;
        public const int Ordre_Telefon1_MaxLength = 20;
        public const int Ordre_Telefon2_MaxLength = 20;
        /// <summary>
        /// KundeKategori takes 255, as do the date fields SignaturDato, SignaturDatoKunde and
        /// FerdigDato. DeltMelding also takes 255, unlike Melding's 8192.
        /// </summary>
        public const int Ordre_KundeKategori_MaxLength = 255;
        public const int Ordre_SignaturDato_MaxLength = 255;
        public const int Ordre_SignaturDatoKunde_MaxLength = 255;
        public const int Ordre_SluttKommentar_MaxLength = 8192;
        public const int Ordre_FerdigDato_MaxLength = 255;
        public const int Ordre_DeltMelding_MaxLength = 255;
        /// <summary>
        /// Std_KB1, Std_KB2 and Std_Fase take 20, the same as the KB fields on Beskrivelse,
        /// Materiell, TidAnnet and Timeliste.
        /// </summary>
        public const int Ordre_Std_KB1_MaxLength = 20;
        public const int Ordre_Std_KB2_MaxLength = 20;
        public const int Ordre_Std_Fase_MaxLength = 20;
        public const int Ordre_NavnHovedansvarlig_MaxLength = 8192;
        public const int Ordre_Komm1_MaxLength = 8192;
        /// <summary>
        /// ContactEmail takes 255, matching ePostAdresse and C2_ePostAdresse. Land and ArbLand take
        /// 5, and Adresse3, Adresse4, ArbAdresse3 and ArbAdresse4 take 50.
        /// </summary>
        public const int Ordre_ContactEmail_MaxLength = 255;
        public const int Ordre_Land_MaxLength = 5;
        public const int Ordre_ArbLand_MaxLength = 5;
        public const int Ordre_Adresse3_MaxLength = 50;
        public const int Ordre_Adresse4_MaxLength = 50;
        public const int Ordre_ArbAdresse3_MaxLength = 50;
        public const int Ordre_ArbAdresse4_MaxLength = 50;
        /// <summary>
        /// SignaturNavnKunde takes 255. OrgNummer, Hovedordre and Kunderef take 50, the same value
        /// as Kunde's Orgnummer and QuoteOrder's CustomerCompanyNo, CustomerReference and
        /// MainOrder.
        /// </summary>
        public const int Ordre_SignaturNavnKunde_MaxLength = 255;
        public const int Ordre_OrgNummer_MaxLength = 50;
        public const int Ordre_Hovedordre_MaxLength = 50;
        public const int Ordre_Kunderef_MaxLength = 50;
        public const int Ordre_NyeKB1_MaxLength = 8192;
        public const int Ordre_NyeKB2_MaxLength = 8192;
        public const int Ordre_NyeKB3_MaxLength = 8192;
        public const int Ordre_NyeDeltagere_MaxLength = 8192;
        /// <summary>
        /// AdresseNavn and ArbAdresseNavn take 60, and Rekvisisjon 50. The four Label_ constants
        /// below take 30; their names keep the underscores that the second rule argument drops.
        /// </summary>
        public const int Ordre_AdresseNavn_MaxLength = 60;
        public const int Ordre_ArbAdresseNavn_MaxLength = 60;
        public const int Ordre_Rekvisisjon_MaxLength = 50;
        public const int Ordre_ePostAdresse_MaxLength = 255;
        public const int Ordre_Label_KB_Heading_MaxLength = 30;
        public const int Ordre_Label_KB1_MaxLength = 30;
        public const int Ordre_Label_KB2_MaxLength = 30;
        public const int Ordre_Label_Fase_MaxLength = 30;
        /// <summary>
        /// KundeKommentar takes 8192, but C2_KundeKommentar further down takes only 255. This is
        /// the only C2_ field whose limit differs from its unprefixed counterpart.
        /// </summary>
        public const int Ordre_KundeKommentar_MaxLength = 8192;
        public const int Ordre_KundeIdBaksystem_MaxLength = 20;
        public const int Ordre_AndreDeltagere_MaxLength = 8192;
        /// <summary>
        /// ArbAdresse2 40, ArbPostnr 10 and ArbPoststed 30 match Adresse2, Postnr and Poststed.
        /// DokumentTekst1 to DokumentTekst3 take 255.
        /// </summary>
        public const int Ordre_ArbAdresse2_MaxLength = 40;
        public const int Ordre_ArbPostnr_MaxLength = 10;
        public const int Ordre_ArbPoststed_MaxLength = 30;
        public const int Ordre_DokumentTekst1_MaxLength = 255;
        public const int Ordre_DokumentTekst2_MaxLength = 255;
        public const int Ordre_DokumentTekst3_MaxLength = 255;
        /// <summary>
        /// GateNummer and ArbGateNummer take 10, the same as Gatenummer on the installation types
        /// and StreetNo on QuoteOrder. The four date fields that follow take 255.
        /// </summary>
        public const int Ordre_GateNummer_MaxLength = 10;
        public const int Ordre_ArbGateNummer_MaxLength = 10;
        public const int Ordre_DatoEndretArbeidssted_MaxLength = 255;
        public const int Ordre_DatoEndretKunderef_MaxLength = 255;
        public const int Ordre_ReellStartDatoDeltager_MaxLength = 255;
        public const int Ordre_DateFirstSyncToPDA_MaxLength = 255;
        public const int Ordre_CustomerDefectDescription_MaxLength = 8192;
        /// <summary>
        /// The C2_ constants carry the same values as the unprefixed Ordre fields: 20 for the id
        /// and phone fields, 50 for the organisation number and Adresse3 and Adresse4, 40 for name,
        /// contact and the first two address lines, 60 for AdresseNavn, 10 for Gatenummer and
        /// PostNr, 30 for Poststed, 5 for Land, and 255 for e-mail and KundeKategori. The one
        /// exception is C2_KundeKommentar, at 255 rather than 8192.
        /// </summary>
        public const int Ordre_C2_KundeIdBaksystem_MaxLength = 20;
        public const int Ordre_C2_KundeKommentar_MaxLength = 255;
        public const int Ordre_C2_OrgNummer_MaxLength = 50;
        public const int Ordre_C2_KundeNavn_MaxLength = 40;
        public const int Ordre_C2_Kontakt_MaxLength = 40;
        public const int Ordre_C2_Telefon1_MaxLength = 20;
        public const int Ordre_C2_Telefon2_MaxLength = 20;
        public const int Ordre_C2_ePostAdresse_MaxLength = 255;
        public const int Ordre_C2_AdresseNavn_MaxLength = 60;
        public const int Ordre_C2_Adresse1_MaxLength = 40;
        public const int Ordre_C2_Gatenummer_MaxLength = 10;
        public const int Ordre_C2_Adresse2_MaxLength = 40;
        public const int Ordre_C2_PostNr_MaxLength = 10;
        public const int Ordre_C2_Poststed_MaxLength = 30;
        public const int Ordre_C2_Adresse3_MaxLength = 50;
        public const int Ordre_C2_Adresse4_MaxLength = 50;
        public const int Ordre_C2_Land_MaxLength = 5;
        public const int Ordre_C2_KundeKategori_MaxLength = 255;
        /// <summary>
        /// Temp and OrderName take 8192, and PreSlackDate, PostSlackDate and ActualFinishDate take
        /// 255, ending the Ordre constants.
        /// </summary>
        public const int Ordre_Temp_MaxLength = 8192;
        public const int Ordre_PreSlackDate_MaxLength = 255;
        public const int Ordre_PostSlackDate_MaxLength = 255;
        public const int Ordre_OrderName_MaxLength = 8192;
        public const int Ordre_ActualFinishDate_MaxLength = 255;
        /// <summary>
        /// SluttReg's Navn takes 255 and Sluttkommentar 2048, only a quarter of the 8192 given to
        /// each numbered Komm field.
        /// </summary>
        public const int SluttReg_Navn_MaxLength = 255;
        public const int SluttReg_Sluttkommentar_MaxLength = 2048;
        /// <summary>
        /// All fifty Spm constants from Spm1 to Spm50 hold 255. Each is a separate constant, so
        /// changing the limit for every question means editing fifty lines here, plus ten more for
        /// Spm51 to Spm60.
        /// </summary>
        public const int SluttReg_Spm1_MaxLength = 255;
        public const int SluttReg_Spm2_MaxLength = 255;
        public const int SluttReg_Spm3_MaxLength = 255;
        public const int SluttReg_Spm4_MaxLength = 255;
        public const int SluttReg_Spm5_MaxLength = 255;
        public const int SluttReg_Spm6_MaxLength = 255;
        public const int SluttReg_Spm7_MaxLength = 255;
        public const int SluttReg_Spm8_MaxLength = 255;
        public const int SluttReg_Spm9_MaxLength = 255;
        public const int SluttReg_Spm10_MaxLength = 255;
        public const int SluttReg_Spm11_MaxLength = 255;
        public const int SluttReg_Spm12_MaxLength = 255;
        public const int SluttReg_Spm13_MaxLength = 255;
        public const int SluttReg_Spm14_MaxLength = 255;
        public const int SluttReg_Spm15_MaxLength = 255;
        public const int SluttReg_Spm16_MaxLength = 255;
        public const int SluttReg_Spm17_MaxLength = 255;
        public const int SluttReg_Spm18_MaxLength = 255;
        public const int SluttReg_Spm19_MaxLength = 255;
        public const int SluttReg_Spm20_MaxLength = 255;
        public const int SluttReg_Spm21_MaxLength = 255;
        public const int SluttReg_Spm22_MaxLength = 255;
        public const int SluttReg_Spm23_MaxLength = 255;
        public const int SluttReg_Spm24_MaxLength = 255;
        public const int SluttReg_Spm25_MaxLength = 255;
        public const int SluttReg_Spm26_MaxLength = 255;
        public const int SluttReg_Spm27_MaxLength = 255;
        public const int SluttReg_Spm28_MaxLength = 255;
        public const int SluttReg_Spm29_MaxLength = 255;
        public const int SluttReg_Spm30_MaxLength = 255;
        public const int SluttReg_Spm31_MaxLength = 255;
        public const int SluttReg_Spm32_MaxLength = 255;
        public const int SluttReg_Spm33_MaxLength = 255;
        public const int SluttReg_Spm34_MaxLength = 255;
        public const int SluttReg_Spm35_MaxLength = 255;
        public const int SluttReg_Spm36_MaxLength = 255;
        public const int SluttReg_Spm37_MaxLength = 255;
        public const int SluttReg_Spm38_MaxLength = 255;
        public const int SluttReg_Spm39_MaxLength = 255;
        public const int SluttReg_Spm40_MaxLength = 255;
        public const int SluttReg_Spm41_MaxLength = 255;
        public const int SluttReg_Spm42_MaxLength = 255;
        public const int SluttReg_Spm43_MaxLength = 255;
        public const int SluttReg_Spm44_MaxLength = 255;
        public const int SluttReg_Spm45_MaxLength = 255;
        public const int SluttReg_Spm46_MaxLength = 255;
        public const int SluttReg_Spm47_MaxLength = 255;
        public const int SluttReg_Spm48_MaxLength = 255;
        public const int SluttReg_Spm49_MaxLength = 255;
        public const int SluttReg_Spm50_MaxLength = 255;
        /// <summary>
        /// All fifty Komm constants from Komm1 to Komm50 hold 8192, thirty-two times the 255 of the
        /// matching Spm field.
        /// </summary>
        public const int SluttReg_Komm1_MaxLength = 8192;
        public const int SluttReg_Komm2_MaxLength = 8192;
        public const int SluttReg_Komm3_MaxLength = 8192;
        public const int SluttReg_Komm4_MaxLength = 8192;
        public const int SluttReg_Komm5_MaxLength = 8192;
        public const int SluttReg_Komm6_MaxLength = 8192;
        public const int SluttReg_Komm7_MaxLength = 8192;
        public const int SluttReg_Komm8_MaxLength = 8192;
        public const int SluttReg_Komm9_MaxLength = 8192;
        public const int SluttReg_Komm10_MaxLength = 8192;
        public const int SluttReg_Komm11_MaxLength = 8192;
        public const int SluttReg_Komm12_MaxLength = 8192;
        public const int SluttReg_Komm13_MaxLength = 8192;
        public const int SluttReg_Komm14_MaxLength = 8192;
        public const int SluttReg_Komm15_MaxLength = 8192;
        public const int SluttReg_Komm16_MaxLength = 8192;
        public const int SluttReg_Komm17_MaxLength = 8192;
        public const int SluttReg_Komm18_MaxLength = 8192;
        public const int SluttReg_Komm19_MaxLength = 8192;
        public const int SluttReg_Komm20_MaxLength = 8192;
        public const int SluttReg_Komm21_MaxLength = 8192;
        public const int SluttReg_Komm22_MaxLength = 8192;
        public const int SluttReg_Komm23_MaxLength = 8192;
        public const int SluttReg_Komm24_MaxLength = 8192;
        public const int SluttReg_Komm25_MaxLength = 8192;
        public const int SluttReg_Komm26_MaxLength = 8192;
        public const int SluttReg_Komm27_MaxLength = 8192;
        public const int SluttReg_Komm28_MaxLength = 8192;
        public const int SluttReg_Komm29_MaxLength = 8192;
        public const int SluttReg_Komm30_MaxLength = 8192;
        public const int SluttReg_Komm31_MaxLength = 8192;
        public const int SluttReg_Komm32_MaxLength = 8192;
        public const int SluttReg_Komm33_MaxLength = 8192;
        public const int SluttReg_Komm34_MaxLength = 8192;
        public const int SluttReg_Komm35_MaxLength = 8192;
        public const int SluttReg_Komm36_MaxLength = 8192;
        public const int SluttReg_Komm37_MaxLength = 8192;
        public const int SluttReg_Komm38_MaxLength = 8192;
        public const int SluttReg_Komm39_MaxLength = 8192;
        public const int SluttReg_Komm40_MaxLength = 8192;
        public const int SluttReg_Komm41_MaxLength = 8192;
        public const int SluttReg_Komm42_MaxLength = 8192;
        public const int SluttReg_Komm43_MaxLength = 8192;
        public const int SluttReg_Komm44_MaxLength = 8192;
        public const int SluttReg_Komm45_MaxLength = 8192;
        public const int SluttReg_Komm46_MaxLength = 8192;
        public const int SluttReg_Komm47_MaxLength = 8192;
        public const int SluttReg_Komm48_MaxLength = 8192;
        public const int SluttReg_Komm49_MaxLength = 8192;
        public const int SluttReg_Komm50_MaxLength = 8192;
        /// <summary>
        /// Signaturdato, SignaturdatoKunde and SignaturNavnKunde take 255, the same as Ordre's
        /// signature fields.
        /// </summary>
        public const int SluttReg_Signaturdato_MaxLength = 255;
        public const int SluttReg_SignaturdatoKunde_MaxLength = 255;
        public const int SluttReg_SignaturNavnKunde_MaxLength = 255;
        /// <summary>
        /// Spm51 to Spm60 hold 255, the same as Spm1 to Spm50, although they are declared after the
        /// signature constants.
        /// </summary>
        public const int SluttReg_Spm51_MaxLength = 255;
        public const int SluttReg_Spm52_MaxLength = 255;
        public const int SluttReg_Spm53_MaxLength = 255;
        public const int SluttReg_Spm54_MaxLength = 255;
        public const int SluttReg_Spm55_MaxLength = 255;
        public const int SluttReg_Spm56_MaxLength = 255;
        public const int SluttReg_Spm57_MaxLength = 255;
        public const int SluttReg_Spm58_MaxLength = 255;
        public const int SluttReg_Spm59_MaxLength = 255;
        public const int SluttReg_Spm60_MaxLength = 255;
        /// <summary>
        /// Komm51 to Komm60 hold 8192, the same as Komm1 to Komm50.
        /// </summary>
        public const int SluttReg_Komm51_MaxLength = 8192;
        public const int SluttReg_Komm52_MaxLength = 8192;
        public const int SluttReg_Komm53_MaxLength = 8192;
        public const int SluttReg_Komm54_MaxLength = 8192;
        public const int SluttReg_Komm55_MaxLength = 8192;
        public const int SluttReg_Komm56_MaxLength = 8192;
        public const int SluttReg_Komm57_MaxLength = 8192;
        public const int SluttReg_Komm58_MaxLength = 8192;
        public const int SluttReg_Komm59_MaxLength = 8192;
        public const int SluttReg_Komm60_MaxLength = 8192;
        /// <summary>
        /// SluttReg's KB1 and KB2 take 50, matching Document rather than Beskrivelse's 20.
        /// </summary>
        public const int SluttReg_KB1_MaxLength = 50;
        public const int SluttReg_KB2_MaxLength = 50;
        /// <summary>
        /// SyncBestilling matches Bestilling on every shared field: 255 for the date fields,
        /// LevDato and TransportMelding, 8192 for the seven Lev and grossist fields, and 30 for
        /// Referanse. Navn takes 100, UnikID 50 and LevAdr2 8192.
        /// </summary>
        public const int SyncBestilling_BestiltDato_MaxLength = 255;
        public const int SyncBestilling_Navn_MaxLength = 100;
        public const int SyncBestilling_LevGrossist_MaxLength = 8192;
        public const int SyncBestilling_LevNavn_MaxLength = 8192;
        public const int SyncBestilling_LevAdr1_MaxLength = 8192;
        public const int SyncBestilling_LevPostNr_MaxLength = 8192;
        public const int SyncBestilling_LevPostSted_MaxLength = 8192;
        public const int SyncBestilling_LevMerkes_MaxLength = 8192;
        public const int SyncBestilling_GrossistProsjekt_MaxLength = 8192;
        public const int SyncBestilling_Referanse_MaxLength = 30;
        public const int SyncBestilling_UnikID_MaxLength = 50;
        public const int SyncBestilling_LevDato_MaxLength = 255;
        public const int SyncBestilling_TransportMelding_MaxLength = 255;
        public const int SyncBestilling_LevAdr2_MaxLength = 8192;
        /// <summary>
        /// SyncMottak departs from SyncBestilling on four fields: LevMerkes 20 instead of 8192,
        /// GrossistProsjekt 50 instead of 8192, Referanse 100 instead of 30, and TransportMelding
        /// 25 instead of 255. That 25 is the only use of the value in the table. A 60-character
        /// TransportMelding passes SyncBestilling's limit but not SyncMottak's.
        /// </summary>
        public const int SyncMottak_BestiltDato_MaxLength = 255;
        public const int SyncMottak_Navn_MaxLength = 100;
        public const int SyncMottak_LevGrossist_MaxLength = 8192;
        public const int SyncMottak_LevNavn_MaxLength = 8192;
        public const int SyncMottak_LevAdr1_MaxLength = 8192;
        public const int SyncMottak_LevPostNr_MaxLength = 8192;
        public const int SyncMottak_LevPostSted_MaxLength = 8192;
        public const int SyncMottak_LevMerkes_MaxLength = 20;
        public const int SyncMottak_GrossistProsjekt_MaxLength = 50;
        public const int SyncMottak_Referanse_MaxLength = 100;
        public const int SyncMottak_UnikID_MaxLength = 50;
        public const int SyncMottak_LevDato_MaxLength = 255;
        public const int SyncMottak_TransportMelding_MaxLength = 25;
        public const int SyncMottak_LevAdr2_MaxLength = 8192;
        /// <summary>
        /// TidAnnet's Dato and most time and address fields take 255, and KB1, KB2 and Fase take
        /// 20. LokalID takes 8192, KjorebokInfo and PassasjerNavnKm 1024, and TilhengerKommentar
        /// 512.
        /// </summary>
        public const int TidAnnet_Dato_MaxLength = 255;
        public const int TidAnnet_KB1_MaxLength = 20;
        public const int TidAnnet_KB2_MaxLength = 20;
        public const int TidAnnet_Fase_MaxLength = 20;
        public const int TidAnnet_LokalID_MaxLength = 8192;
        public const int TidAnnet_Info_MaxLength = 255;
        public const int TidAnnet_TidFra_MaxLength = 255;
        public const int TidAnnet_TidTil_MaxLength = 255;
        public const int TidAnnet_Formal_MaxLength = 255;
        public const int TidAnnet_BesokHvem_MaxLength = 255;
        public const int TidAnnet_AdresseFra_MaxLength = 255;
        public const int TidAnnet_KjorebokInfo_MaxLength = 1024;
        public const int TidAnnet_AdresseTil_MaxLength = 255;
        public const int TidAnnet_StartTid_MaxLength = 255;
        public const int TidAnnet_SluttTid_MaxLength = 255;
        public const int TidAnnet_ReellStartTid_MaxLength = 255;
        public const int TidAnnet_ReellSluttTid_MaxLength = 255;
        public const int TidAnnet_PassasjerNavnKm_MaxLength = 1024;
        public const int TidAnnet_TilhengerKommentar_MaxLength = 512;
        /// <summary>
        /// Timeliste's limits equal TidAnnet's on all nineteen shared fields, including 8192 for
        /// LokalId and 512 for TilhengerKommentar. KundeNavn takes 40, Info 255 and Ordrenummer 20.
        /// </summary>
        public const int Timeliste_Dato_MaxLength = 255;
        public const int Timeliste_LokalId_MaxLength = 8192;
        public const int Timeliste_KundeNavn_MaxLength = 40;
        public const int Timeliste_Info_MaxLength = 255;
        public const int Timeliste_Ordrenummer_MaxLength = 20;
        /// <summary>
        /// Arbeidssted takes 1024 here, against 40 on Ordre, so a value that is within the Ordre
        /// limit is also within the Timeliste limit but not the reverse.
        /// </summary>
        public const int Timeliste_Arbeidssted_MaxLength = 1024;
        public const int Timeliste_TidFra_MaxLength = 255;
        public const int Timeliste_TidTil_MaxLength = 255;
        public const int Timeliste_Formal_MaxLength = 255;
        public const int Timeliste_BesokHvem_MaxLength = 255;
        public const int Timeliste_AdresseFra_MaxLength = 255;
        public const int Timeliste_KjorebokInfo_MaxLength = 1024;
        public const int Timeliste_AdresseTil_MaxLength = 255;
        public const int Timeliste_StartTid_MaxLength = 255;
        public const int Timeliste_SluttTid_MaxLength = 255;
        public const int Timeliste_ReellStartTid_MaxLength = 255;
        public const int Timeliste_ReellSluttTid_MaxLength = 255;
        public const int Timeliste_PassasjerNavnKm_MaxLength = 1024;
        public const int Timeliste_TilhengerKommentar_MaxLength = 512;
        /// <summary>
        /// KB1, KB2 and Fase take 20, while KB1Beskrivelse, KB2Beskrivelse and FaseBeskrivelse take
        /// 100. RejectReason takes 8192.
        /// </summary>
        public const int Timeliste_KB1_MaxLength = 20;
        public const int Timeliste_KB2_MaxLength = 20;
        public const int Timeliste_Fase_MaxLength = 20;
        public const int Timeliste_KB1Beskrivelse_MaxLength = 100;
        public const int Timeliste_KB2Beskrivelse_MaxLength = 100;
        public const int Timeliste_FaseBeskrivelse_MaxLength = 100;
        public const int Timeliste_RejectReason_MaxLength = 8192;
        /// <summary>
        /// TimerEvent's three time fields take 255, OrdreNummer 20 and KundeNavn 40, the same
        /// values as Ordre's Ordrenummer and KundeNavn.
        /// </summary>
        public const int TimerEvent_Date_MaxLength = 255;
        public const int TimerEvent_RealDate_MaxLength = 255;
        public const int TimerEvent_GPSTimestamp_MaxLength = 255;
        public const int TimerEvent_OrdreNummer_MaxLength = 20;
        public const int TimerEvent_KundeNavn_MaxLength = 40;
        /// <summary>
        /// Kunde's KundeNavn takes 40, AdresseNavn 60 and Orgnummer 50, the same values as Ordre's
        /// KundeNavn, AdresseNavn and OrgNummer.
        /// </summary>
        public const int Kunde_KundeNavn_MaxLength = 40;
        public const int Kunde_AdresseNavn_MaxLength = 60;
        public const int Kunde_Orgnummer_MaxLength = 50;
        /// <summary>
        /// MaterialInstallation's 33 constants hold exactly the same values as Installation's, in
        /// the same order, including 8000 for the two equipment fields. They are still separate
        /// constants, so the two sets can drift apart if only one is edited.
        /// </summary>
        public const int MaterialInstallation_IdBaksystem_MaxLength = 20;
        public const int MaterialInstallation_InstallationName_MaxLength = 255;
        public const int MaterialInstallation_InstalledDate_MaxLength = 255;
        public const int MaterialInstallation_LastServiceDate_MaxLength = 255;
        public const int MaterialInstallation_LastRepairDate_MaxLength = 255;
        public const int MaterialInstallation_ScanningValue_MaxLength = 255;
        public const int MaterialInstallation_WarrantyStartDate_MaxLength = 255;
        public const int MaterialInstallation_KundeNavn_MaxLength = 40;
        public const int MaterialInstallation_KundeId_MaxLength = 20;
        public const int MaterialInstallation_Adresse1_MaxLength = 40;
        public const int MaterialInstallation_Gatenummer_MaxLength = 10;
        public const int MaterialInstallation_Adresse2_MaxLength = 40;
        public const int MaterialInstallation_Postnummer_MaxLength = 10;
        public const int MaterialInstallation_Poststed_MaxLength = 30;
        public const int MaterialInstallation_AdresseNavn_MaxLength = 60;
        public const int MaterialInstallation_Adresse3_MaxLength = 50;
        public const int MaterialInstallation_Adresse4_MaxLength = 50;
        public const int MaterialInstallation_Land_MaxLength = 5;
        public const int MaterialInstallation_Manufacturer_MaxLength = 255;
        public const int MaterialInstallation_ManufacturingDate_MaxLength = 255;
        public const int MaterialInstallation_Model_MaxLength = 255;
        public const int MaterialInstallation_SerialNumber_MaxLength = 255;
        public const int MaterialInstallation_Comment_MaxLength = 8192;
        public const int MaterialInstallation_EquipmentPlaced_MaxLength = 8000;
        public const int MaterialInstallation_EquipmentServes_MaxLength = 8000;
        public const int MaterialInstallation_DefaultKunderefRO_MaxLength = 50;
        public const int MaterialInstallation_DefaultHovedordreRO_MaxLength = 50;
        public const int MaterialInstallation_DefaultRekvisisjonRO_MaxLength = 50;
        public const int MaterialInstallation_DefaultMeldingRO_MaxLength = 8192;
        public const int MaterialInstallation_PictureFilePath_MaxLength = 256;
        public const int MaterialInstallation_ActiveServiceContractID_MaxLength = 20;
        public const int MaterialInstallation_ActiveRepairContractID_MaxLength = 20;
        public const int MaterialInstallation_LastCommentDateServer_MaxLength = 255;
        /// <summary>
        /// OrderContact's Name and Role take 40, Email and Comment 255, and Telephone and Mobile
        /// 20, the same phone width used on Ordre and QuoteOrder.
        /// </summary>
        public const int OrderContact_Name_MaxLength = 40;
        public const int OrderContact_Email_MaxLength = 255;
        public const int OrderContact_Telephone_MaxLength = 20;
        public const int OrderContact_Mobile_MaxLength = 20;
        public const int OrderContact_Comment_MaxLength = 255;
        public const int OrderContact_Role_MaxLength = 40;
        /// <summary>
        /// QuickList's Name takes 255.
        /// </summary>
        public const int QuickList_Name_MaxLength = 255;
        public const int QuoteOrder_IdBackoffice_MaxLength = 20;
        public const int QuoteOrder_Name_MaxLength = 255;
        public const int QuoteOrder_CustomerBackofficeId_MaxLength = 20;
        public const int QuoteOrder_CustomerName_MaxLength = 40;
        public const int QuoteOrder_CustomerAddressName_MaxLength = 60;
        public const int QuoteOrder_CustomerAddress1_MaxLength = 40;
        public const int QuoteOrder_CustomerAddress2_MaxLength = 40;
        public const int QuoteOrder_CustomerAddress3_MaxLength = 50;
        public const int QuoteOrder_CustomerAddress4_MaxLength = 50;
        public const int QuoteOrder_CustomerStreetNo_MaxLength = 10;
        public const int QuoteOrder_CustomerPostcode_MaxLength = 10;
        public const int QuoteOrder_CustomerTown_MaxLength = 30;
        public const int QuoteOrder_CustomerCountry_MaxLength = 5;
        public const int QuoteOrder_CustomerCompanyNo_MaxLength = 50;
        /// <summary>
        /// The workplace address constants carry the same values as the customer ones: 60, 40, 40,
        /// 50, 50, 10, 10, 30 and 5.
        /// </summary>
        public const int QuoteOrder_WorkplaceAddressName_MaxLength = 60;
        public const int QuoteOrder_WorkplaceAddress1_MaxLength = 40;
        public const int QuoteOrder_WorkplaceAddress2_MaxLength = 40;
        public const int QuoteOrder_WorkplaceAddress3_MaxLength = 50;
        public const int QuoteOrder_WorkplaceAddress4_MaxLength = 50;
        public const int QuoteOrder_WorkplaceStreetNo_MaxLength = 10;
        public const int QuoteOrder_WorkplacePostcode_MaxLength = 10;
        public const int QuoteOrder_WorkplaceTown_MaxLength = 30;
        public const int QuoteOrder_WorkplaceCountry_MaxLength = 5;
        /// <summary>
        /// Grouping1DefaultValue to Grouping3DefaultValue take 20, the same value as the Grouping1
        /// to Grouping3 fields on QuoteOrderHoursAndCosts, QuoteOrderMaterial and
        /// VQuoteOrderMaterialList.
        /// </summary>
        public const int QuoteOrder_Grouping1DefaultValue_MaxLength = 20;
        public const int QuoteOrder_Grouping2DefaultValue_MaxLength = 20;
        public const int QuoteOrder_Grouping3DefaultValue_MaxLength = 20;
        /// <summary>
        /// CustomerSignatureName and the date fields CreateDate, StatusChangedDate and ValidUntil
        /// take 255. RecipientName takes 40, RecipientEmail 255 and RecipientPhone 20.
        /// </summary>
        public const int QuoteOrder_CustomerSignatureName_MaxLength = 255;
        public const int QuoteOrder_CreateDate_MaxLength = 255;
        public const int QuoteOrder_StatusChangedDate_MaxLength = 255;
        public const int QuoteOrder_ValidUntil_MaxLength = 255;
        public const int QuoteOrder_RecipientName_MaxLength = 40;
        public const int QuoteOrder_RecipientEmail_MaxLength = 255;
        public const int QuoteOrder_RecipientPhone_MaxLength = 20;
        public const int QuoteOrder_PlannedStartDate_MaxLength = 255;
        public const int QuoteOrder_PlannedFinishDate_MaxLength = 255;
        /// <summary>
        /// CustomerReference, Requisition and MainOrder take 50. CustomerDefectDescription takes
        /// 255 here against 8192 on Ordre, so text that fits Ordre's field can exceed QuoteOrder's.
        /// </summary>
        public const int QuoteOrder_CustomerReference_MaxLength = 50;
        public const int QuoteOrder_Requisition_MaxLength = 50;
        public const int QuoteOrder_MainOrder_MaxLength = 50;
        public const int QuoteOrder_CustomerDefectDescription_MaxLength = 255;
        public const int QuoteOrder_SignatureDate_MaxLength = 255;
        /// <summary>
        /// QuoteOrderHoursAndCosts' Info and CreationDate take 255, and its three Grouping fields
        /// 20.
        /// </summary>
        public const int QuoteOrderHoursAndCosts_Info_MaxLength = 255;
        public const int QuoteOrderHoursAndCosts_Grouping1_MaxLength = 20;
        public const int QuoteOrderHoursAndCosts_Grouping2_MaxLength = 20;
        public const int QuoteOrderHoursAndCosts_Grouping3_MaxLength = 20;
        public const int QuoteOrderHoursAndCosts_CreationDate_MaxLength = 255;
        /// <summary>
        /// QuoteOrderMaterial's ItemNr and ItemNr2 take 255, Description 110, Unit 4, the three
        /// Grouping fields and ItemGroup 20, SerialNo 2048 and CreationDate 255. These match
        /// Materiell's values for the corresponding fields.
        /// </summary>
        public const int QuoteOrderMaterial_ItemNr_MaxLength = 255;
        public const int QuoteOrderMaterial_Description_MaxLength = 110;
        public const int QuoteOrderMaterial_Unit_MaxLength = 4;
        public const int QuoteOrderMaterial_Grouping1_MaxLength = 20;
        public const int QuoteOrderMaterial_Grouping2_MaxLength = 20;
        public const int QuoteOrderMaterial_Grouping3_MaxLength = 20;
        public const int QuoteOrderMaterial_SerialNo_MaxLength = 2048;
        public const int QuoteOrderMaterial_ItemNr2_MaxLength = 255;
        public const int QuoteOrderMaterial_ItemGroup_MaxLength = 20;
        public const int QuoteOrderMaterial_CreationDate_MaxLength = 255;
        /// <summary>
        /// ServiceTaskInstallation's 33 constants repeat Installation's values one for one, the
        /// third identical set in the table.
        /// </summary>
        public const int ServiceTaskInstallation_IdBaksystem_MaxLength = 20;
        public const int ServiceTaskInstallation_InstallationName_MaxLength = 255;
        public const int ServiceTaskInstallation_InstalledDate_MaxLength = 255;
        public const int ServiceTaskInstallation_LastServiceDate_MaxLength = 255;
        public const int ServiceTaskInstallation_LastRepairDate_MaxLength = 255;
        public const int ServiceTaskInstallation_ScanningValue_MaxLength = 255;
        public const int ServiceTaskInstallation_WarrantyStartDate_MaxLength = 255;
        public const int ServiceTaskInstallation_KundeNavn_MaxLength = 40;
        public const int ServiceTaskInstallation_KundeId_MaxLength = 20;
        public const int ServiceTaskInstallation_Adresse1_MaxLength = 40;
        public const int ServiceTaskInstallation_Gatenummer_MaxLength = 10;
        public const int ServiceTaskInstallation_Adresse2_MaxLength = 40;
        public const int ServiceTaskInstallation_Postnummer_MaxLength = 10;
        public const int ServiceTaskInstallation_Poststed_MaxLength = 30;
        public const int ServiceTaskInstallation_AdresseNavn_MaxLength = 60;
        public const int ServiceTaskInstallation_Adresse3_MaxLength = 50;
        public const int ServiceTaskInstallation_Adresse4_MaxLength = 50;
        public const int ServiceTaskInstallation_Land_MaxLength = 5;
        public const int ServiceTaskInstallation_Manufacturer_MaxLength = 255;
        public const int ServiceTaskInstallation_ManufacturingDate_MaxLength = 255;
        public const int ServiceTaskInstallation_Model_MaxLength = 255;
        public const int ServiceTaskInstallation_SerialNumber_MaxLength = 255;
        public const int ServiceTaskInstallation_Comment_MaxLength = 8192;
        public const int ServiceTaskInstallation_EquipmentPlaced_MaxLength = 8000;
        public const int ServiceTaskInstallation_EquipmentServes_MaxLength = 8000;
        public const int ServiceTaskInstallation_DefaultKunderefRO_MaxLength = 50;
        public const int ServiceTaskInstallation_DefaultHovedordreRO_MaxLength = 50;
        public const int ServiceTaskInstallation_DefaultRekvisisjonRO_MaxLength = 50;
        public const int ServiceTaskInstallation_DefaultMeldingRO_MaxLength = 8192;
        public const int ServiceTaskInstallation_PictureFilePath_MaxLength = 256;
        public const int ServiceTaskInstallation_ActiveServiceContractID_MaxLength = 20;
        public const int ServiceTaskInstallation_ActiveRepairContractID_MaxLength = 20;
        public const int ServiceTaskInstallation_LastCommentDateServer_MaxLength = 255;
        /// <summary>
        /// All four SignedHours constants hold 255, including SignatureName.
        /// </summary>
        public const int SignedHours_DateFrom_MaxLength = 255;
        public const int SignedHours_DateTo_MaxLength = 255;
        public const int SignedHours_SignatureDate_MaxLength = 255;
        public const int SignedHours_SignatureName_MaxLength = 255;
        /// <summary>
        /// SyncBestillingVare gives VareNummer2 255, while BestillingVare and SyncMottakVare give
        /// it 50. Its other six values match BestillingVare.
        /// </summary>
        public const int SyncBestillingVare_VareNummer_MaxLength = 255;
        public const int SyncBestillingVare_Beskrivelse_MaxLength = 110;
        public const int SyncBestillingVare_Enhet_MaxLength = 4;
        public const int SyncBestillingVare_VareNummer2_MaxLength = 255;
        public const int SyncBestillingVare_VareGruppe_MaxLength = 50;
        public const int SyncBestillingVare_URL_MaxLength = 255;
        public const int SyncBestillingVare_OriginalVareNummer_MaxLength = 50;
        /// <summary>
        /// SyncLagerEndring's VareNummer2 takes 255 and VareGruppe 20, the same pair as EgetLager.
        /// Its other four values also match EgetLager.
        /// </summary>
        public const int SyncLagerEndring_VareNummer_MaxLength = 255;
        public const int SyncLagerEndring_Beskrivelse_MaxLength = 110;
        public const int SyncLagerEndring_Enhet_MaxLength = 4;
        public const int SyncLagerEndring_VareNummer2_MaxLength = 255;
        public const int SyncLagerEndring_VareGruppe_MaxLength = 20;
        public const int SyncLagerEndring_URL_MaxLength = 255;
        /// <summary>
        /// SyncMottakVare's seven values, 255, 110, 4, 50, 50, 255 and 50, are identical to
        /// BestillingVare's in the same order.
        /// </summary>
        public const int SyncMottakVare_VareNummer_MaxLength = 255;
        public const int SyncMottakVare_Beskrivelse_MaxLength = 110;
        public const int SyncMottakVare_Enhet_MaxLength = 4;
        public const int SyncMottakVare_VareNummer2_MaxLength = 50;
        public const int SyncMottakVare_VareGruppe_MaxLength = 50;
        public const int SyncMottakVare_URL_MaxLength = 255;
        public const int SyncMottakVare_OriginalVareNummer_MaxLength = 50;
        /// <summary>
        /// SyncLagerStatus matches EgetLager except for VareNummer2, which takes 20 here against
        /// 255 there. A 30-character VareNummer2 passes EgetLager's limit but not this one.
        /// </summary>
        public const int SyncLagerStatus_VareNummer_MaxLength = 255;
        public const int SyncLagerStatus_Beskrivelse_MaxLength = 110;
        public const int SyncLagerStatus_Enhet_MaxLength = 4;
        public const int SyncLagerStatus_VareNummer2_MaxLength = 20;
        public const int SyncLagerStatus_VareGruppe_MaxLength = 20;
        public const int SyncLagerStatus_URL_MaxLength = 255;
        public const int SyncLagerStatus_DatoSistBrukt_MaxLength = 255;
        /// <summary>
        /// VQuoteOrderMaterialList's ten values match QuoteOrderMaterial's one for one, including
        /// 2048 for SerialNo.
        /// </summary>
        public const int VQuoteOrderMaterialList_ItemNr_MaxLength = 255;
        public const int VQuoteOrderMaterialList_Description_MaxLength = 110;
        public const int VQuoteOrderMaterialList_Unit_MaxLength = 4;
        public const int VQuoteOrderMaterialList_Grouping1_MaxLength = 20;
        public const int VQuoteOrderMaterialList_Grouping2_MaxLength = 20;
        public const int VQuoteOrderMaterialList_Grouping3_MaxLength = 20;
        public const int VQuoteOrderMaterialList_SerialNo_MaxLength = 2048;
        public const int VQuoteOrderMaterialList_ItemNr2_MaxLength = 255;
        public const int VQuoteOrderMaterialList_ItemGroup_MaxLength = 20;
        public const int VQuoteOrderMaterialList_CreationDate_MaxLength = 255;
        /// <summary>
        /// Plukkliste's Referanse takes 30, the same as Bestilling, Materiell and SyncBestilling;
        /// only SyncMottak's Referanse differs, at 100.
        /// </summary>
        public const int Plukkliste_Referanse_MaxLength = 30;
        /// <summary>
        /// QuickListItem's StartTime and StopTime take 255, like the other time fields in the
        /// table.
        /// </summary>
        public const int QuickListItem_StartTime_MaxLength = 255;
        public const int QuickListItem_StopTime_MaxLength = 255;
        /// <summary>
        /// QuickListItem's Info takes 8192. Info takes 255 on TidAnnet, Timeliste and
        /// QuoteOrderHoursAndCosts, so the same field name carries two different limits depending
        /// on the type.
        /// </summary>
        public const int QuickListItem_Info_MaxLength = 8192;
    }
}
