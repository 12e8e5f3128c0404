/*
 * Stores one hours-or-costs row with an FR_QuoteOrder int, a quantity, price and cost figures,
 * their origins as enums, and three bool flags. The constructor replaces null strings with empty
 * ones. CreationDate is text, and CreationDateTime converts it through DateHelper on every access
 * without being stored itself.
 */
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces.Base;
using SQLite;
using System;

namespace NorbeVio.Dal.Models
{
    public class QuoteOrderHoursAndCosts : ISetDefaultValuesWhenNull
    {
        public QuoteOrderHoursAndCosts()
        {
            SetDefaultValuesWhenNull();
        }

        public void SetDefaultValuesWhenNull()
        {
            if (Info == null)
            {
                Info = string.Empty;
            }

            if (Grouping1 == null)
            {
                Grouping1 = string.Empty;
            }

            if (Grouping2 == null)
            {
                Grouping2 = string.Empty;
            }

            if (Grouping3 == null)
            {
                Grouping3 = string.Empty;
            }

            if (CreationDate == null)
            {
                CreationDate = string.Empty;
            }
        }

        /// <summary>
        /// The key has no AutoIncrement, so ids come from the caller, and an unset 0 collides on a
        /// second insert.
        /// </summary>
        [PrimaryKey]
        public int ID_QuoteOrderHoursAndCosts
        {
            get;
            set;
        }

        public int FR_QuoteOrder
        {
            get;
            set;
        }

        public int FR_Lonnsart
        {
            get;
            set;
        }

        public int FR_Installation
        {
            get;
            set;
        }

        public int FR_IncomeCategory
        {
            get;
            set;
        }

        public double Quantity
        {
            get;
            set;
        }

        [MaxLength(255)]
        public string Info
        {
            get;
            set;
        }

        /// <summary>
        /// Grouping1 to Grouping3 are declared 20 characters wide, the same width as QuoteOrder's
        /// grouping default values.
        /// </summary>
        [MaxLength(20)]
        public string Grouping1
        {
            get;
            set;
        }

        [MaxLength(20)]
        public string Grouping2
        {
            get;
            set;
        }

        [MaxLength(20)]
        public string Grouping3
        {
            get;
            set;
        }

        /// <summary>
        /// Price, Cost, PriceBasis, PriceDiscount and Rate are stored separately. Nothing in this
        /// class computes one from the others, so callers must keep them consistent.
        /// </summary>
        public double Price
        {
            get;
            set;
        }

        /// <summary>
        /// By default sqlite-net stores enum columns as their integer values, so renumbering
        /// EPriceOriginCostElement or ECostOriginCostElement changes the meaning of rows already
        /// stored.
        /// </summary>
        public EPriceOriginCostElement PriceOrigin
        {
            get;
            set;
        }

        public double Cost
        {
            get;
            set;
        }

        public ECostOriginCostElement CostOrigin
        {
            get;
            set;
        }

        public double PriceBasis
        {
            get;
            set;
        }

        public double PriceDiscount
        {
            get;
            set;
        }

        [MaxLength(255)]
        public string CreationDate
        {
            get;
            set;
        }

        /// <summary>
        /// AddedToOrder, Changed and PricesSynced are bools, kept as integers 0 or 1 in the table.
        /// </summary>
        public bool AddedToOrder
        {
            get;
            set;
        }

        public double Rate
        {
            get;
            set;
        }

        public bool Changed
        {
            get;
            set;
        }

        public bool PricesSynced
        {
            get;
            set;
        }

        [Ignore]
        public DateTime CreationDateTime
        {
            get
            {
                return DateHelper.ConvertToSqlDate(CreationDate
                    );
            }

            set
            {
                CreationDate = DateHelper.ConvertToSqlDateText(value, false);
            }
        }
    }
}
