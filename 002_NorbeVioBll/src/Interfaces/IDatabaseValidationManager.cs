/*
 * Fits text to the maximum length of a database column. It works either on a single value, or on
 * the rows of a table chosen by a where clause and returns a list of results.
 */
using System.Collections.Generic;
using NorbeVio.Dal.DatabaseValidation;

namespace NorbeVio.Bll.Interfaces
{
    public interface IDatabaseValidationManager
    {
        List<FieldLengthValidationResult> FitDatabaseFieldsToMaxLength(string tableName, string whereClause);
        /// <summary>
        /// Returns a bool for one table and column.
        /// </summary>
        bool AreFieldLengthValidationRulesSpecified(string tableName, string columnName);
        string FitDatabaseFieldToMaxLength(string tableName, string fieldName, string text);
    }
}
