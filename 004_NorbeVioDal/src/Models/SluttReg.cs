/*
 * SluttReg is a table row mapped through the SQLite attributes, made of sixty numbered pairs of
 * short state columns (Spm1–Spm60) and long text columns (Komm1–Komm60), plus signature, customer
 * and bookkeeping columns. The constructor runs SetDefaultValuesWhenNull, so every string starts
 * as an empty string and every byte array as an empty array. Callers reach a numbered pair by
 * index: GetState and SetState use the Spm column, and GetInfo and SetInfo use the Komm column.
 * Each builds the property name from the index and reads or writes it through reflection. SetInfo
 * stores a MeassuringInfo as an optional tagged measuring value followed by free text, and GetInfo
 * gives the stored text to MeasuringInfoParser. The two signature dates are kept as strings and
 * exposed as nullable DateTime through DateHelper.
 */
using System;
using System.Globalization;
using System.Reflection;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Parser;
using SQLite;

namespace NorbeVio.Dal.Models
{
    /// <summary>
    /// Implements ISetDefaultValuesWhenNull, so code that holds the interface can restore the
    /// no-null rule on an instance after its properties have been assigned.
    /// </summary>
    public class SluttReg : ISetDefaultValuesWhenNull
    {
        #region ISetDefaultValuesWhenNull

        /// <summary>
        /// Defaults are applied here, before any object initializer or property assignment runs, so
        /// a new instance never exposes a null string or byte array. Values assigned later can
        /// bring nulls back until the method is called again.
        /// </summary>
        public SluttReg()
        {
            SetDefaultValuesWhenNull();
        }

        /// <summary>
        /// Fills each string property with an empty string and each byte array with a zero-length
        /// array, and only when the current value is null. Values that are already set, even empty
        /// or blank ones, stay as they are. The int and bool columns are not touched, because they
        /// cannot be null. A new string or blob column needs its own check here to keep the rule
        /// complete.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (Navn == null)
            {
                Navn = string.Empty;
            }

            if (Sluttkommentar == null)
            {
                Sluttkommentar = string.Empty;
            }

            if (Spm1 == null)
            {
                Spm1 = string.Empty;
            }

            if (Spm2 == null)
            {
                Spm2 = string.Empty;
            }

            if (Spm3 == null)
            {
                Spm3 = string.Empty;
            }

            if (Spm4 == null)
            {
                Spm4 = string.Empty;
            }

            if (Spm5 == null)
            {
                Spm5 = string.Empty;
            }

            if (Spm6 == null)
            {
                Spm6 = string.Empty;
            }

            if (Spm7 == null)
            {
                Spm7 = string.Empty;
            }

            if (Spm8 == null)
            {
                Spm8 = string.Empty;
            }

            if (Spm9 == null)
            {
                Spm9 = string.Empty;
            }

            if (Spm10 == null)
            {
                Spm10 = string.Empty;
            }

            if (Spm11 == null)
            {
                Spm11 = string.Empty;
            }

            if (Spm12 == null)
            {
                Spm12 = string.Empty;
            }

            if (Spm13 == null)
            {
                Spm13 = string.Empty;
            }

            if (Spm14 == null)
            {
                Spm14 = string.Empty;
            }

            if (Spm15 == null)
            {
                Spm15 = string.Empty;
            }

            if (Spm16 == null)
            {
                Spm16 = string.Empty;
            }

            if (Spm17 == null)
            {
                Spm17 = string.Empty;
            }

            if (Spm18 == null)
            {
                Spm18 = string.Empty;
            }

            if (Spm19 == null)
            {
                Spm19 = string.Empty;
            }

            if (Spm20 == null)
            {
                Spm20 = string.Empty;
            }

            if (Spm21 == null)
            {
                Spm21 = string.Empty;
            }

            if (Spm22 == null)
            {
                Spm22 = string.Empty;
            }

            if (Spm23 == null)
            {
                Spm23 = string.Empty;
            }

            if (Spm24 == null)
            {
                Spm24 = string.Empty;
            }

            if (Spm25 == null)
            {
                Spm25 = string.Empty;
            }

            if (Spm26 == null)
            {
                Spm26 = string.Empty;
            }

            if (Spm27 == null)
            {
                Spm27 = string.Empty;
            }

            if (Spm28 == null)
            {
                Spm28 = string.Empty;
            }

            if (Spm29 == null)
            {
                Spm29 = string.Empty;
            }

            if (Spm30 == null)
            {
                Spm30 = string.Empty;
            }

            if (Spm31 == null)
            {
                Spm31 = string.Empty;
            }

            if (Spm32 == null)
            {
                Spm32 = string.Empty;
            }

            if (Spm33 == null)
            {
                Spm33 = string.Empty;
            }

            if (Spm34 == null)
            {
                Spm34 = string.Empty;
            }

            if (Spm35 == null)
            {
                Spm35 = string.Empty;
            }

            if (Spm36 == null)
            {
                Spm36 = string.Empty;
            }

            if (Spm37 == null)
            {
                Spm37 = string.Empty;
            }

            if (Spm38 == null)
            {
                Spm38 = string.Empty;
            }

            if (Spm39 == null)
            {
                Spm39 = string.Empty;
            }

            if (Spm40 == null)
            {
                Spm40 = string.Empty;
            }

            if (Spm41 == null)
            {
                Spm41 = string.Empty;
            }

            if (Spm42 == null)
            {
                Spm42 = string.Empty;
            }

            if (Spm43 == null)
            {
                Spm43 = string.Empty;
            }

            if (Spm44 == null)
            {
                Spm44 = string.Empty;
            }

            if (Spm45 == null)
            {
                Spm45 = string.Empty;
            }

            if (Spm46 == null)
            {
                Spm46 = string.Empty;
            }

            if (Spm47 == null)
            {
                Spm47 = string.Empty;
            }

            if (Spm48 == null)
            {
                Spm48 = string.Empty;
            }

            if (Spm49 == null)
            {
                Spm49 = string.Empty;
            }

            if (Spm50 == null)
            {
                Spm50 = string.Empty;
            }

            if (Komm1 == null)
            {
                Komm1 = string.Empty;
            }

            if (Komm2 == null)
            {
                Komm2 = string.Empty;
            }

            if (Komm3 == null)
            {
                Komm3 = string.Empty;
            }

            if (Komm4 == null)
            {
                Komm4 = string.Empty;
            }

            if (Komm5 == null)
            {
                Komm5 = string.Empty;
            }

            if (Komm6 == null)
            {
                Komm6 = string.Empty;
            }

            if (Komm7 == null)
            {
                Komm7 = string.Empty;
            }

            if (Komm8 == null)
            {
                Komm8 = string.Empty;
            }

            if (Komm9 == null)
            {
                Komm9 = string.Empty;
            }

            if (Komm10 == null)
            {
                Komm10 = string.Empty;
            }

            if (Komm11 == null)
            {
                Komm11 = string.Empty;
            }

            if (Komm12 == null)
            {
                Komm12 = string.Empty;
            }

            if (Komm13 == null)
            {
                Komm13 = string.Empty;
            }

            if (Komm14 == null)
            {
                Komm14 = string.Empty;
            }

            if (Komm15 == null)
            {
                Komm15 = string.Empty;
            }

            if (Komm16 == null)
            {
                Komm16 = string.Empty;
            }

            if (Komm17 == null)
            {
                Komm17 = string.Empty;
            }

            if (Komm18 == null)
            {
                Komm18 = string.Empty;
            }

            if (Komm19 == null)
            {
                Komm19 = string.Empty;
            }

            if (Komm20 == null)
            {
                Komm20 = string.Empty;
            }

            if (Komm21 == null)
            {
                Komm21 = string.Empty;
            }

            if (Komm22 == null)
            {
                Komm22 = string.Empty;
            }

            if (Komm23 == null)
            {
                Komm23 = string.Empty;
            }

            if (Komm24 == null)
            {
                Komm24 = string.Empty;
            }

            if (Komm25 == null)
            {
                Komm25 = string.Empty;
            }

            if (Komm26 == null)
            {
                Komm26 = string.Empty;
            }

            if (Komm27 == null)
            {
                Komm27 = string.Empty;
            }

            if (Komm28 == null)
            {
                Komm28 = string.Empty;
            }

            if (Komm29 == null)
            {
                Komm29 = string.Empty;
            }

            if (Komm30 == null)
            {
                Komm30 = string.Empty;
            }

            if (Komm31 == null)
            {
                Komm31 = string.Empty;
            }

            if (Komm32 == null)
            {
                Komm32 = string.Empty;
            }

            if (Komm33 == null)
            {
                Komm33 = string.Empty;
            }

            if (Komm34 == null)
            {
                Komm34 = string.Empty;
            }

            if (Komm35 == null)
            {
                Komm35 = string.Empty;
            }

            if (Komm36 == null)
            {
                Komm36 = string.Empty;
            }

            if (Komm37 == null)
            {
                Komm37 = string.Empty;
            }

            if (Komm38 == null)
            {
                Komm38 = string.Empty;
            }

            if (Komm39 == null)
            {
                Komm39 = string.Empty;
            }

            if (Komm40 == null)
            {
                Komm40 = string.Empty;
            }

            if (Komm41 == null)
            {
                Komm41 = string.Empty;
            }

            if (Komm42 == null)
            {
                Komm42 = string.Empty;
            }

            if (Komm43 == null)
            {
                Komm43 = string.Empty;
            }

            if (Komm44 == null)
            {
                Komm44 = string.Empty;
            }

            if (Komm45 == null)
            {
                Komm45 = string.Empty;
            }

            if (Komm46 == null)
            {
                Komm46 = string.Empty;
            }

            if (Komm47 == null)
            {
                Komm47 = string.Empty;
            }

            if (Komm48 == null)
            {
                Komm48 = string.Empty;
            }

            if (Komm49 == null)
            {
                Komm49 = string.Empty;
            }

            if (Komm50 == null)
            {
                Komm50 = string.Empty;
            }

            // The signature date strings and the customer signature name follow Komm50 here, in
            // the same order as their declarations further down.
            if (Signaturdato == null)
            {
                Signaturdato = string.Empty;
            }

            if (SignaturdatoKunde == null)
            {
                SignaturdatoKunde = string.Empty;
            }

            if (SignaturNavnKunde == null)
            {
                SignaturNavnKunde = string.Empty;
            }

            // Spm51–Spm60 and Komm51–Komm60 are checked after the signature fields, in the same
            // order as their declarations. Index access finds them by name, so this order has no
            // effect on GetState or GetInfo.
            if (Spm51 == null)
            {
                Spm51 = string.Empty;
            }

            if (Spm52 == null)
            {
                Spm52 = string.Empty;
            }

            if (Spm53 == null)
            {
                Spm53 = string.Empty;
            }

            if (Spm54 == null)
            {
                Spm54 = string.Empty;
            }

            if (Spm55 == null)
            {
                Spm55 = string.Empty;
            }

            if (Spm56 == null)
            {
                Spm56 = string.Empty;
            }

            if (Spm57 == null)
            {
                Spm57 = string.Empty;
            }

            if (Spm58 == null)
            {
                Spm58 = string.Empty;
            }

            if (Spm59 == null)
            {
                Spm59 = string.Empty;
            }

            if (Spm60 == null)
            {
                Spm60 = string.Empty;
            }

            if (Komm51 == null)
            {
                Komm51 = string.Empty;
            }

            if (Komm52 == null)
            {
                Komm52 = string.Empty;
            }

            if (Komm53 == null)
            {
                Komm53 = string.Empty;
            }

            if (Komm54 == null)
            {
                Komm54 = string.Empty;
            }

            if (Komm55 == null)
            {
                Komm55 = string.Empty;
            }

            if (Komm56 == null)
            {
                Komm56 = string.Empty;
            }

            if (Komm57 == null)
            {
                Komm57 = string.Empty;
            }

            if (Komm58 == null)
            {
                Komm58 = string.Empty;
            }

            if (Komm59 == null)
            {
                Komm59 = string.Empty;
            }

            if (Komm60 == null)
            {
                Komm60 = string.Empty;
            }

            // KB1 and KB2 are the last string columns. Both are limited to 50 characters.
            if (KB1 == null)
            {
                KB1 = string.Empty;
            }

            if (KB2 == null)
            {
                KB2 = string.Empty;
            }

            // Byte arrays get an empty array rather than null. Code that reads the length of
            // Signatur, SignaturKunde or Fase therefore needs no null check on a defaulted
            // instance.
            if (Signatur == null)
            {
                Signatur = new byte[] {};
            }

            if (SignaturKunde == null)
            {
                SignaturKunde = new byte[] {};
            }

            if (Fase == null)
            {
                Fase = new byte[] {};
            }
        }

        #endregion

        /// <summary>
        /// These tags frame the measuring value that BuildMeassuringInfoString writes in front of
        /// the free text of a Komm column. Changing them changes the format of every value SetInfo
        /// writes from then on, and rows already stored keep the old tags.
        /// </summary>
        private const string MeasuringValueOpenTag = "<#mv#>";
        private const string MeasuringValueCloseTag = "</#mv#>";

        #region Non-Standard Accessors

        /// <summary>
        /// [Ignore] keeps this property out of the table; the Signaturdato string is what is
        /// stored. The getter converts that string on each read, and the setter overwrites it with
        /// the string DateHelper builds from the given value.
        /// </summary>
        [Ignore]
        public DateTime? SignatureDateUser
        {
            get { return DateHelper.GetNullableDateTime(Signaturdato); }
            set { Signaturdato = DateHelper.GetDbDateTimeString(value, false); }
        }

        /// <summary>
        /// The same string-backed conversion as SignatureDateUser, applied to the customer's
        /// signature date stored in SignaturdatoKunde.
        /// </summary>
        [Ignore]
        public DateTime? SignatureDateCustomer
        {
            get { return DateHelper.GetNullableDateTime(SignaturdatoKunde); }
            set { SignaturdatoKunde = DateHelper.GetDbDateTimeString(value, false); }
        }

        #endregion

        #region Additional Interface Methods

        /// <summary>
        /// Index 7, for example, reads Komm7 and gives its raw text to MeasuringInfoParser. Only
        /// indexes 1–60 match a property. Any other index finds none, GetRuntimeProperty returns
        /// null, and the call throws before any parsing.
        /// </summary>
        public MeassuringInfo GetInfo(int index)
        {
            string infoValue = GetStringValue(string.Format("Komm{0}", index));

            return MeasuringInfoParser.Parse(infoValue);
        }

        /// <summary>
        /// Returns the raw Spm text for the index, with no conversion. After defaulting, an unset
        /// column comes back as an empty string rather than null. The valid index range is 1–60, as
        /// for GetInfo.
        /// </summary>
        public string GetState(int index)
        {
            return GetStringValue(string.Format("Spm{0}", index));
        }

        /// <summary>
        /// Encodes info through BuildMeassuringInfoString and writes the result to Komm{index}. A
        /// measuring value of 12.5 with the extra text "ok" is stored as
        /// "&lt;#mv#&gt;12.5&lt;/#mv#&gt;ok". A null info throws when its measuring value is read.
        /// </summary>
        public void SetInfo(int index, MeassuringInfo info)
        {
            string value = BuildMeassuringInfoString(info);

            SetStringValue(string.Format("Komm{0}", index), value);
        }

        /// <summary>
        /// Writes the value to Spm{index} unchanged. A null value is stored as null, and the
        /// empty-string rule holds again only after SetDefaultValuesWhenNull runs.
        /// </summary>
        public void SetState(int index, string value)
        {
            SetStringValue(string.Format("Spm{0}", index), value);
        }

        /// <summary>
        /// Looks up the public property on the runtime type, so properties a subclass adds can also
        /// be found, and casts the value to string. The helpers only receive Spm and Komm names,
        /// and all of those are string properties, so the cast succeeds for the names used here.
        /// </summary>
        private string GetStringValue(string propertyName)
        {
            return (string) GetType().GetRuntimeProperty(propertyName).GetValue(this, null);
        }

        /// <summary>
        /// Uses the two-argument SetValue, with no index arguments, which suits these plain
        /// non-indexed properties.
        /// </summary>
        private void SetStringValue(string propertyName, string value)
        {
            GetType().GetRuntimeProperty(propertyName).SetValue(this, value);
        }

        /// <summary>
        /// The result has two parts: the tagged measuring value, and only when one is present,
        /// followed by AdditionalInfo. With no measuring value the result is just AdditionalInfo. A
        /// null AdditionalInfo adds nothing, so the result is never null.
        /// </summary>
        private string BuildMeassuringInfoString(MeassuringInfo info)
        {
            string value = string.Empty;

            if (info.MeasuringValue.HasValue)
            {
                // Formatting with the invariant culture keeps a dot as the decimal separator. A
                // device whose culture writes "12,5" still stores "12.5", so the stored text does
                // not depend on the culture of the device that wrote it.
                value = MeasuringValueOpenTag +
                        info.MeasuringValue.Value.ToString(CultureInfo.InvariantCulture) +
                        MeasuringValueCloseTag;
            }

            // The free text always follows the closing tag, so any text that comes after the
            // measuring value belongs to AdditionalInfo.
            value += info.AdditionalInfo;

            return value;
        }

        #endregion
		/// <summary>
		/// Primary key with no AutoIncrement attribute, so the insert takes the ID value the row
		/// already holds. Rows that share an ID conflict on this key.
		/// </summary>
		[PrimaryKey]
		public int ID_Sluttkontrollreg { get; set; }
		public int Ordrenummer { get; set; }
		public int FR_SluttkontrollType { get; set; }
		public int Endret { get; set; }
		[MaxLength(255)]
		public string Navn { get; set; }
		[MaxLength(2048)]
		public string Sluttkommentar { get; set; }
		public int Slettet { get; set; }
		public bool Ferdig { get; set; }
		/// <summary>
		/// Spm1–Spm50 hold the per-question state strings that GetState and SetState reach by
		/// index. Each is limited to 255 characters.
		/// </summary>
		[MaxLength(255)]
		public string Spm1 { get; set; }
		[MaxLength(255)]
		public string Spm2 { get; set; }
		[MaxLength(255)]
		public string Spm3 { get; set; }
		[MaxLength(255)]
		public string Spm4 { get; set; }
		[MaxLength(255)]
		public string Spm5 { get; set; }
		[MaxLength(255)]
		public string Spm6 { get; set; }
		[MaxLength(255)]
		public string Spm7 { get; set; }
		[MaxLength(255)]
		public string Spm8 { get; set; }
		[MaxLength(255)]
		public string Spm9 { get; set; }
		[MaxLength(255)]
		public string Spm10 { get; set; }
		[MaxLength(255)]
		public string Spm11 { get; set; }
		[MaxLength(255)]
		public string Spm12 { get; set; }
		[MaxLength(255)]
		public string Spm13 { get; set; }
		[MaxLength(255)]
		public string Spm14 { get; set; }
		[MaxLength(255)]
		public string Spm15 { get; set; }
		[MaxLength(255)]
		public string Spm16 { get; set; }
		[MaxLength(255)]
		public string Spm17 { get; set; }
		[MaxLength(255)]
		public string Spm18 { get; set; }
		[MaxLength(255)]
		public string Spm19 { get; set; }
		[MaxLength(255)]
		public string Spm20 { get; set; }
		[MaxLength(255)]
		public string Spm21 { get; set; }
		[MaxLength(255)]
		public string Spm22 { get; set; }
		[MaxLength(255)]
		public string Spm23 { get; set; }
		[MaxLength(255)]
		public string Spm24 { get; set; }
		[MaxLength(255)]
		public string Spm25 { get; set; }
		[MaxLength(255)]
		public string Spm26 { get; set; }
		[MaxLength(255)]
		public string Spm27 { get; set; }
		[MaxLength(255)]
		public string Spm28 { get; set; }
		[MaxLength(255)]
		public string Spm29 { get; set; }
		[MaxLength(255)]
		public string Spm30 { get; set; }
		[MaxLength(255)]
		public string Spm31 { get; set; }
		[MaxLength(255)]
		public string Spm32 { get; set; }
		[MaxLength(255)]
		public string Spm33 { get; set; }
		[MaxLength(255)]
		public string Spm34 { get; set; }
		[MaxLength(255)]
		public string Spm35 { get; set; }
		[MaxLength(255)]
		public string Spm36 { get; set; }
		[MaxLength(255)]
		public string Spm37 { get; set; }
		[MaxLength(255)]
		public string Spm38 { get; set; }
		[MaxLength(255)]
		public string Spm39 { get; set; }
		[MaxLength(255)]
		public string Spm40 { get; set; }
		[MaxLength(255)]
		public string Spm41 { get; set; }
		[MaxLength(255)]
		public string Spm42 { get; set; }
		[MaxLength(255)]
		public string Spm43 { get; set; }
		[MaxLength(255)]
		public string Spm44 { get; set; }
		[MaxLength(255)]
		public string Spm45 { get; set; }
		[MaxLength(255)]
		public string Spm46 { get; set; }
		[MaxLength(255)]
		public string Spm47 { get; set; }
		[MaxLength(255)]
		public string Spm48 { get; set; }
		[MaxLength(255)]
		public string Spm49 { get; set; }
		[MaxLength(255)]
		public string Spm50 { get; set; }
		/// <summary>
		/// Komm1–Komm50 hold the encoded measuring info that SetInfo writes and GetInfo parses.
		/// Each is limited to 8192 characters, which includes the tag text around the measuring
		/// value.
		/// </summary>
		[MaxLength(8192)]
		public string Komm1 { get; set; }
		[MaxLength(8192)]
		public string Komm2 { get; set; }
		[MaxLength(8192)]
		public string Komm3 { get; set; }
		[MaxLength(8192)]
		public string Komm4 { get; set; }
		[MaxLength(8192)]
		public string Komm5 { get; set; }
		[MaxLength(8192)]
		public string Komm6 { get; set; }
		[MaxLength(8192)]
		public string Komm7 { get; set; }
		[MaxLength(8192)]
		public string Komm8 { get; set; }
		[MaxLength(8192)]
		public string Komm9 { get; set; }
		[MaxLength(8192)]
		public string Komm10 { get; set; }
		[MaxLength(8192)]
		public string Komm11 { get; set; }
		[MaxLength(8192)]
		public string Komm12 { get; set; }
		[MaxLength(8192)]
		public string Komm13 { get; set; }
		[MaxLength(8192)]
		public string Komm14 { get; set; }
		[MaxLength(8192)]
		public string Komm15 { get; set; }
		[MaxLength(8192)]
		public string Komm16 { get; set; }
		[MaxLength(8192)]
		public string Komm17 { get; set; }
		[MaxLength(8192)]
		public string Komm18 { get; set; }
		[MaxLength(8192)]
		public string Komm19 { get; set; }
		[MaxLength(8192)]
		public string Komm20 { get; set; }
		[MaxLength(8192)]
		public string Komm21 { get; set; }
		[MaxLength(8192)]
		public string Komm22 { get; set; }
		[MaxLength(8192)]
		public string Komm23 { get; set; }
		[MaxLength(8192)]
		public string Komm24 { get; set; }
		[MaxLength(8192)]
		public string Komm25 { get; set; }
		[MaxLength(8192)]
		public string Komm26 { get; set; }
		[MaxLength(8192)]
		public string Komm27 { get; set; }
		[MaxLength(8192)]
		public string Komm28 { get; set; }
		[MaxLength(8192)]
		public string Komm29 { get; set; }
		[MaxLength(8192)]
		public string Komm30 { get; set; }
		[MaxLength(8192)]
		public string Komm31 { get; set; }
		[MaxLength(8192)]
		public string Komm32 { get; set; }
		[MaxLength(8192)]
		public string Komm33 { get; set; }
		[MaxLength(8192)]
		public string Komm34 { get; set; }
		[MaxLength(8192)]
		public string Komm35 { get; set; }
		[MaxLength(8192)]
		public string Komm36 { get; set; }
		[MaxLength(8192)]
		public string Komm37 { get; set; }
		[MaxLength(8192)]
		public string Komm38 { get; set; }
		[MaxLength(8192)]
		public string Komm39 { get; set; }
		[MaxLength(8192)]
		public string Komm40 { get; set; }
		[MaxLength(8192)]
		public string Komm41 { get; set; }
		[MaxLength(8192)]
		public string Komm42 { get; set; }
		[MaxLength(8192)]
		public string Komm43 { get; set; }
		[MaxLength(8192)]
		public string Komm44 { get; set; }
		[MaxLength(8192)]
		public string Komm45 { get; set; }
		[MaxLength(8192)]
		public string Komm46 { get; set; }
		[MaxLength(8192)]
		public string Komm47 { get; set; }
		[MaxLength(8192)]
		public string Komm48 { get; set; }
		[MaxLength(8192)]
		public string Komm49 { get; set; }
		[MaxLength(8192)]
		public string Komm50 { get; set; }
		public int FR_Ansatt { get; set; }
		/// <summary>
		/// The stored form of SignatureDateUser. It holds whatever string DateHelper produces, so
		/// write it through that property rather than directly.
		/// </summary>
		[MaxLength(255)]
		public string Signaturdato { get; set; }
		/// <summary>
		/// The stored form of SignatureDateCustomer, kept in the same way as Signaturdato.
		/// </summary>
		[MaxLength(255)]
		public string SignaturdatoKunde { get; set; }
		/// <summary>
		/// Raw signature data, stored as a blob. It defaults to an empty array rather than null.
		/// </summary>
		public byte[] Signatur { get; set; }
		public byte[] SignaturKunde { get; set; }
		public bool KanIkkeSlettes { get; set; }
		[MaxLength(255)]
		public string SignaturNavnKunde { get; set; }
		/// <summary>
		/// Spm51–Spm60 continue the numbering after the signature columns. Index access finds them
		/// by name, so GetState and SetState work for 51–60 in the same way as for 1–50.
		/// </summary>
		[MaxLength(255)]
		public string Spm51 { get; set; }
		[MaxLength(255)]
		public string Spm52 { get; set; }
		[MaxLength(255)]
		public string Spm53 { get; set; }
		[MaxLength(255)]
		public string Spm54 { get; set; }
		[MaxLength(255)]
		public string Spm55 { get; set; }
		[MaxLength(255)]
		public string Spm56 { get; set; }
		[MaxLength(255)]
		public string Spm57 { get; set; }
		[MaxLength(255)]
		public string Spm58 { get; set; }
		[MaxLength(255)]
		public string Spm59 { get; set; }
		[MaxLength(255)]
		public string Spm60 { get; set; }
		/// <summary>
		/// Komm51–Komm60 continue the measuring-info columns, with the same 8192-character limit
		/// and the same encoding as Komm1–Komm50.
		/// </summary>
		[MaxLength(8192)]
		public string Komm51 { get; set; }
		[MaxLength(8192)]
		public string Komm52 { get; set; }
		[MaxLength(8192)]
		public string Komm53 { get; set; }
		[MaxLength(8192)]
		public string Komm54 { get; set; }
		[MaxLength(8192)]
		public string Komm55 { get; set; }
		[MaxLength(8192)]
		public string Komm56 { get; set; }
		[MaxLength(8192)]
		public string Komm57 { get; set; }
		[MaxLength(8192)]
		public string Komm58 { get; set; }
		[MaxLength(8192)]
		public string Komm59 { get; set; }
		[MaxLength(8192)]
		public string Komm60 { get; set; }
		[MaxLength(50)]
		public string KB1 { get; set; }
		[MaxLength(50)]
		public string KB2 { get; set; }
		[MaxLength(50)]
		public byte[] Fase { get; set; }
		public bool KundeSignaturKreves { get; set; }
		/// <summary>
		/// [Column] fixes the column name used in the table, "KundeSignaturNoneReason". Renaming
		/// the property therefore leaves the stored column name unchanged.
		/// </summary>
		[Column("KundeSignaturNoneReason")]
		public int Kundesignaturnonereason { get; set; }
		public int FR_Installation { get; set; }
    }
}
