/*
 * Forwards IDatabaseValidationManager calls unchanged to _lazy.Value from the
 * ContainerObjectWrapper base. The constructor hands its factory to that base class.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Dal.DatabaseValidation;
using NorbeVio.Core.Composition;
using System;
using System.Collections.Generic;

namespace NorbeVio.Bll.Managers
{
	/// <summary>
	/// This type exposes the single-column rule check; the table-wide check is only on the concrete
	/// manager.
	/// </summary>
	public class DatabaseValidationManagerWrapper : ContainerObjectWrapper<IDatabaseValidationManager>, IDatabaseValidationManager
	{
		public List<FieldLengthValidationResult> FitDatabaseFieldsToMaxLength(string tableName, string whereClause)
		{
			return _lazy.Value.FitDatabaseFieldsToMaxLength(tableName, whereClause);
		}

		public bool AreFieldLengthValidationRulesSpecified(string tableName, string columnName)
		{
			return _lazy.Value.AreFieldLengthValidationRulesSpecified(tableName, columnName);
		}

		public DatabaseValidationManagerWrapper(Func<IDatabaseValidationManager> factory) : base(factory)
		{

		}

		/// <summary>
		/// Null or empty text is handled by the wrapped manager, not here.
		/// </summary>
		public string FitDatabaseFieldToMaxLength(string tableName, string fieldName, string text)
		{
			return _lazy.Value.FitDatabaseFieldToMaxLength(tableName, fieldName, text);
		}
	}
}
