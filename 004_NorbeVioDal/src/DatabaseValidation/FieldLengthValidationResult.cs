/*
 * Pairs a field-length rule with the number of rows it affected. The constructor rejects a null
 * rule but stores the row count unchecked.
 */
using System;

namespace NorbeVio.Dal.DatabaseValidation
{
    public class FieldLengthValidationResult
    {
        public FieldLengthValidationResult(FieldLengthValidationRule rule, int rowsAffected)
        {
            Rule = rule ?? throw new ArgumentNullException(nameof(rule));
            RowsAffected = rowsAffected;
        }

        public FieldLengthValidationRule Rule { get; set; }

        public int RowsAffected { get; set; }
    }
}
