using System;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Exceptions
{
	/// <summary>
	/// Exception is thrown when order history data can't be retrieved,
	/// in case of error during calculation.
	/// </summary>
	public class HistoryDataRetrievingException : Exception
	{
		public HistoryDataRetrievingException() { }

		public HistoryDataRetrievingException(string message)
			: base(message) { }

		public HistoryDataRetrievingException(string message, Exception inner)
			: base(message, inner) { }
	}
}
