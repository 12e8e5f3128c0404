/*
 * Maps one row holding FR_Ansatt, FR_Ordre, a WeekNo, DateFrom and DateTo as text, and a Signature
 * blob with its SignatureName and SignatureDate. The constructor replaces null text with empty
 * strings and a null Signature with a zero-length array.
 */
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class SignedHours : ISetDefaultValuesWhenNull
    {
        public SignedHours()
        {
            SetDefaultValuesWhenNull();
        }

        public void SetDefaultValuesWhenNull()
        {
            if (DateFrom == null)
            {
                DateFrom = string.Empty;
            }

            if (DateTo == null)
            {
                DateTo = string.Empty;
            }

            if (SignatureDate == null)
            {
                SignatureDate = string.Empty;
            }

            if (SignatureName == null)
            {
                SignatureName = string.Empty;
            }

            if (Signature == null)
            {
                Signature = new byte[0];
            }
        }

        /// <summary>
        /// The key is not generated, so callers assign ID_SignedHours before insert.
        /// </summary>
        [PrimaryKey]
        public int ID_SignedHours
        {
            get;
            set;
        }

        public int FR_Ansatt
        {
            get;
            set;
        }

        public int FR_Ordre
        {
            get;
            set;
        }

        public int WeekNo
        {
            get;
            set;
        }

        /// <summary>
        /// DateFrom and DateTo are plain text with no typed wrapper here. This class does not check
        /// that they parse, that DateFrom comes before DateTo, or that WeekNo matches them.
        /// </summary>
        [MaxLength(255)]
        public string DateFrom
        {
            get;
            set;
        }

        [MaxLength(255)]
        public string DateTo
        {
            get;
            set;
        }

        public byte[] Signature
        {
            get;
            set;
        }

        [MaxLength(255)]
        public string SignatureDate
        {
            get;
            set;
        }

        [MaxLength(255)]
        public string SignatureName
        {
            get;
            set;
        }
    }
}
