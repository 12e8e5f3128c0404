/*
 * Describes one length limit, linking an entity type and its property to a database table and
 * column with a maximum length.
 */
using System;

namespace NorbeVio.Dal.DatabaseValidation
{
    public class FieldLengthValidationRule
    {
        public const int DateFieldMaxLength = 255;
        /// <summary>
        /// Unknown and Max both equal 8192, so a field of unknown length gets the largest limit.
        /// </summary>
        public const int Unknown = 8192;
        public const int Max = 8192;

        /// <summary>
        /// All four reference arguments must be non-null, and maxLength is not range-checked. The
        /// public setters accept any value after construction.
        /// </summary>
        public FieldLengthValidationRule(Type entityType,
            string entityFieldName,
            string databaseTableName,
            string databaseFieldName,
            int maxLength)
        {
            EntityType = entityType ?? throw new ArgumentNullException(nameof(entityType));
            EntityFieldName = entityFieldName ?? throw new ArgumentNullException(nameof(entityFieldName));
            DatabaseTableName = databaseTableName ?? throw new ArgumentNullException(nameof(databaseTableName));
            DatabaseFieldName = databaseFieldName ?? throw new ArgumentNullException(nameof(databaseFieldName));
            MaxLength = maxLength;
        }

        public Type EntityType { get; set; }

        public string EntityFieldName { get; set; }

        public string DatabaseTableName { get; set; }

        public string DatabaseFieldName { get; set; }

        public int MaxLength { get; set; }
    }
}
