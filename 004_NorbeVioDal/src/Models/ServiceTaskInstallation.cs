/*
 * Extends Installation with four integer counters and fills in null members it inherits from
 * Installation. C# runs the Installation constructor first; this constructor then calls
 * SetDefaultValuesWhenNull, so every member named there is an empty string once construction ends,
 * whatever the base left. The counters declared here stay at 0 until set.
 */
using NorbeVio.Dal.Interfaces.Base;

namespace NorbeVio.Dal.Models
{
    /// <summary>
    /// The class adds no mapping attributes of its own, so how it is stored depends on what
    /// Installation declares.
    /// </summary>
    public class ServiceTaskInstallation : Installation, ISetDefaultValuesWhenNull
    {
        public ServiceTaskInstallation()
        {
            SetDefaultValuesWhenNull();
        }

        /// <summary>
        /// Covers only the members named in its body, and any other nullable member of Installation
        /// keeps whatever value it had. As in the other models, non-null values are left as they
        /// are, so a Comment holding a single space stays a single space.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            // After this step, an empty string and a value that was never set look the same, so
            // null cannot be used to detect a missing value on these members.
            if (IdBaksystem == null)
            {
                IdBaksystem = string.Empty;
            }

            if (InstallationName == null)
            {
                InstallationName = string.Empty;
            }

            if (InstalledDate == null)
            {
                InstalledDate = string.Empty;
            }

            if (LastServiceDate == null)
            {
                LastServiceDate = string.Empty;
            }

            if (LastRepairDate == null)
            {
                LastRepairDate = string.Empty;
            }

            // ScanningValue and the date members such as InstalledDate become empty strings too,
            // so code that parses them must accept empty text.
            if (ScanningValue == null)
            {
                ScanningValue = string.Empty;
            }

            if (WarrantyStartDate == null)
            {
                WarrantyStartDate = string.Empty;
            }

            if (KundeNavn == null)
            {
                KundeNavn = string.Empty;
            }

            if (KundeId == null)
            {
                KundeId = string.Empty;
            }

            if (Adresse1 == null)
            {
                Adresse1 = string.Empty;
            }

            if (Gatenummer == null)
            {
                Gatenummer = string.Empty;
            }

            if (Adresse2 == null)
            {
                Adresse2 = string.Empty;
            }

            if (Postnummer == null)
            {
                Postnummer = string.Empty;
            }

            if (Poststed == null)
            {
                Poststed = string.Empty;
            }

            if (AdresseNavn == null)
            {
                AdresseNavn = string.Empty;
            }

            if (Adresse3 == null)
            {
                Adresse3 = string.Empty;
            }

            if (Adresse4 == null)
            {
                Adresse4 = string.Empty;
            }

            if (Land == null)
            {
                Land = string.Empty;
            }

            if (Manufacturer == null)
            {
                Manufacturer = string.Empty;
            }

            if (ManufacturingDate == null)
            {
                ManufacturingDate = string.Empty;
            }

            if (Model == null)
            {
                Model = string.Empty;
            }

            if (SerialNumber == null)
            {
                SerialNumber = string.Empty;
            }

            if (Comment == null)
            {
                Comment = string.Empty;
            }

            if (EquipmentPlaced == null)
            {
                EquipmentPlaced = string.Empty;
            }

            if (EquipmentServes == null)
            {
                EquipmentServes = string.Empty;
            }

            if (DefaultKunderefRO == null)
            {
                DefaultKunderefRO = string.Empty;
            }

            if (DefaultHovedordreRO == null)
            {
                DefaultHovedordreRO = string.Empty;
            }

            if (DefaultRekvisisjonRO == null)
            {
                DefaultRekvisisjonRO = string.Empty;
            }

            if (DefaultMeldingRO == null)
            {
                DefaultMeldingRO = string.Empty;
            }

            if (PictureFilePath == null)
            {
                PictureFilePath = string.Empty;
            }

            if (ActiveServiceContractID == null)
            {
                ActiveServiceContractID = string.Empty;
            }

            if (ActiveRepairContractID == null)
            {
                ActiveRepairContractID = string.Empty;
            }

            if (LastCommentDateServer == null)
            {
                LastCommentDateServer = string.Empty;
            }
        }

        /// <summary>
        /// Tasks, Discrepancies, FinishedTasks and UnfinishedTasks are independent ints. Nothing
        /// here keeps Tasks equal to FinishedTasks plus UnfinishedTasks, so values of 5, 3 and 1
        /// can be stored together.
        /// </summary>
        public int Tasks
        {
            get;
            set;
        }

        public int Discrepancies
        {
            get;
            set;
        }

        public int FinishedTasks
        {
            get;
            set;
        }

        public int UnfinishedTasks
        {
            get;
            set;
        }
    }

}
