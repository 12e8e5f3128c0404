/*
 * Holds a Name and a byte Content blob. The constructor gives a new instance an empty Name and a
 * zero-length Content. The key is not generated, so callers set ID_QuoteOrderTermsOfPayment before
 * insert.
 */
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class QuoteOrderTermsOfPayment : ISetDefaultValuesWhenNull
    {
        public QuoteOrderTermsOfPayment()
        {
            SetDefaultValuesWhenNull();
        }

        public void SetDefaultValuesWhenNull()
        {
            if (Name == null)
            {
                Name = string.Empty;
            }

            if (Content == null)
            {
                Content = new byte[0];
            }
        }

        [PrimaryKey]
        public int ID_QuoteOrderTermsOfPayment
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public byte[] Content
        {
            get;
            set;
        }
    }
}
