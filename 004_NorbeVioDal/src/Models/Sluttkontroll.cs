/*
 * Holds one checklist entry: texts, a ReglerFlags value, a ChecklistItemType, numeric limits, and
 * image and list payloads as byte arrays. Its constructor calls SetDefaultValuesWhenNull, so all
 * seven string properties and both byte arrays start empty instead of null, while the ints,
 * doubles, bool and enums keep their defaults.
 */
using System;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces.Base;

namespace NorbeVio.Dal.Models
{
    public class Sluttkontroll : ISetDefaultValuesWhenNull
    {
        public int id { get; set; }

        public int Pos { get; set; }

        public string Tekst { get; set; }

        public ReglerFlags Regler { get; set; }

        public int FR_SluttkontrollType { get; set; }

        public string Instruks { get; set; }

        public string Enhet { get; set; }

        public ChecklistItemType Datatype { get; set; }

        public string Punktnavn { get; set; }

        public string Gruppenavn { get; set; }

        public int AktiverGruppeRespons { get; set; }

        public byte[] InstruksBilde { get; set; }

        public string InstruksBildeFiltype { get; set; }

        public int Nivaa { get; set; }


        public double NumMin { get; set; }

        public double NumMaks { get; set; }
        public int NumHeltall { get; set; }

        public int DatoKlokkeslett { get; set; }

        public bool ListevalgKreves { get; set; }
        /// <summary>
        /// Stored as raw bytes and defaulted to a zero-length array.
        /// </summary>
        public byte[] Liste { get; set; }

        public int DependencyID { get; set; }

        public string InstruksBildeFile { get; set; }
        
        public Sluttkontroll()
        {
            SetDefaultValuesWhenNull();
        }

        /// <summary>
        /// Only null members are replaced, so values already set survive. If a mapper or caller
        /// later assigns null, running this again restores the empty defaults.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (Tekst == null)
                Tekst = String.Empty;
            if (Instruks == null)
                Instruks = String.Empty;
            if (Enhet == null)
                Enhet = String.Empty;
            if (Punktnavn == null)
                Punktnavn = String.Empty;
            if (Gruppenavn == null)
                Gruppenavn = String.Empty;
            if (InstruksBildeFiltype == null)
                InstruksBildeFiltype = String.Empty;
            if (InstruksBildeFile == null)
                InstruksBildeFile = String.Empty;
            if (InstruksBilde == null)
                InstruksBilde = new byte[0];
            if (Liste == null)
                Liste = new byte[0];
        }
    }
}
