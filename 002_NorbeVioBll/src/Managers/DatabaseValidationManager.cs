/*
 * Keeps text values within length limits taken from the static DatabaseValidationRules list.
 * FitDatabaseFieldsToMaxLength shortens stored rows in bulk with one SQL update per rule, and
 * FitDatabaseFieldToMaxLength shortens a single value before it is written. The
 * AreFieldLengthValidationRulesSpecified overloads check whether rules cover one column or every
 * TEXT column of a table.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Logging;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.DatabaseValidation;
using System.Collections.Generic;
using System.Linq;

namespace NorbeVio.Bll.Managers
{
	public class DatabaseValidationManager : IDatabaseValidationManager
	{
		/// <summary>
		/// Returns one result per rule that changed at least one row; rules that touched nothing
		/// are left out, so an empty list means no data was shortened.
		/// </summary>
		public List<FieldLengthValidationResult> FitDatabaseFieldsToMaxLength(string tableName, string whereClause)
		{
			List<FieldLengthValidationResult> fieldLengthValidationResults = new List<FieldLengthValidationResult>();

			List<FieldLengthValidationRule> fieldLengthValidationRules = GetFieldLengthValidationRules(tableName);

			foreach (FieldLengthValidationRule fieldLengthValidationRule in fieldLengthValidationRules)
			{
				// Each rule runs in its own Controller, so an update that already ran is not
				// undone if a later rule throws.
				using (Controller controller = new Controller())
				{
					// For MaxLength 50 the query sets the field to its first 50 characters
					// wherever it is longer. Table and field names come from the rules list;
					// whereClause is appended as raw SQL.
					string query = $"update {fieldLengthValidationRule.DatabaseTableName} set {fieldLengthValidationRule.DatabaseFieldName} = substr({fieldLengthValidationRule.DatabaseFieldName}, 1, {fieldLengthValidationRule.MaxLength}) where length({fieldLengthValidationRule.DatabaseFieldName}) > {fieldLengthValidationRule.MaxLength}";
					if (!string.IsNullOrEmpty(whereClause))
					{
						query += " and " + whereClause;
					}

					int updatedRecordsCount = controller.Context.Execute(query);
					if (updatedRecordsCount > 0)
					{
						fieldLengthValidationResults.Add(new FieldLengthValidationResult(fieldLengthValidationRule, updatedRecordsCount));
					}
				}
			}

			return fieldLengthValidationResults;
		}

		private List<FieldLengthValidationRule> GetFieldLengthValidationRules(string tableName)
		{
			// The table match here is case-sensitive, while the single-field lookup below ignores
			// case.
			return DatabaseValidationRules.FieldLengthValidationRules.Where((FieldLengthValidationRule x) => x.DatabaseTableName == tableName).ToList();
		}

		private FieldLengthValidationRule GetFieldLengthValidationRule(string tableName, string fieldName)
		{
			return DatabaseValidationRules.FieldLengthValidationRules.FirstOrDefault((FieldLengthValidationRule x) => x.DatabaseTableName.Equals(tableName, System.StringComparison.OrdinalIgnoreCase)
											&& x.DatabaseFieldName.Equals(fieldName, System.StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Null or empty text is returned as is. When a rule exists and is exceeded, the cut is
		/// logged; e.g. MaxLength 10 turns a 14-character value into its first 10 characters.
		/// </summary>
		public string FitDatabaseFieldToMaxLength(string tableName, string fieldName, string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}

			var fieldLengthValidationRule = GetFieldLengthValidationRule(tableName, fieldName);

			if (fieldLengthValidationRule != null && text.Length > fieldLengthValidationRule.MaxLength)
			{
				Logger.Error("Sync cut too long fields " + tableName + " " + fieldName);
				return text.Substring(0, fieldLengthValidationRule.MaxLength);
			}
			else
			{
				return text;
			}
		}

		public bool AreFieldLengthValidationRulesSpecified(string tableName, string columnName)
		{
			// Both names must match exactly, case included.
			return DatabaseValidationRules.FieldLengthValidationRules.Any((FieldLengthValidationRule x) => x.DatabaseTableName == tableName && x.DatabaseFieldName == columnName);
		}

		public bool AreFieldLengthValidationRulesSpecified(string tableName)
		{
			using (Controller controller = new Controller())
			{
				// Double quotes are doubled and the name wrapped in quotes, e.g. my"tab becomes
				// "my""tab", so the name is read as one identifier.
				var quotedTableName = "\"" + tableName?.Replace("\"", "\"\"") + "\"";
				var columnInfos = controller.Context.Query<ColumnInfoEx>($"PRAGMA table_info({quotedTableName})");
				foreach (var columnInfo in columnInfos)
				{
					// The declared type must equal "TEXT" exactly; other text-like types such as
					// VARCHAR are not checked.
					if (columnInfo.Type == "TEXT")
					{
						if (!AreFieldLengthValidationRulesSpecified(tableName, columnInfo.Name))
						{
							return false;
						}
					}
				}
			}

			return true;
		}
	}
}
