/*
 * Exposes the quote operations through a wrapper that implements the same interface as
 * QuoteManager. The constructor hands a factory to the ContainerObjectWrapper base class, and each
 * method forwards its arguments unchanged to the instance reached through _lazy.Value, returning
 * its result as is.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;

namespace NorbeVio.Bll.Managers
{
	public class QuoteManagerWrapper : ContainerObjectWrapper<IQuoteManager>, IQuoteManager
	{
		/// <summary>
		/// The factory is passed on to the base class; the forwarding methods only use the instance
		/// that the base class exposes.
		/// </summary>
		public QuoteManagerWrapper(System.Func<IQuoteManager> factory)
			: base(factory)
		{
		}

		public List<QuoteModel> GetQuotes(string searchText)
		{
			return _lazy.Value.GetQuotes(searchText);
		}

		public void DeleteQuote(QuoteModel quoteModel)
		{
			_lazy.Value.DeleteQuote(quoteModel);
		}

		public bool HasEntriesWithoutPrice(int quoteId)
		{
			return _lazy.Value.HasEntriesWithoutPrice(quoteId);
		}

		public float GetTotalHoursAndCostPricesByQuote(int quoteId)
		{
			return _lazy.Value.GetTotalHoursAndCostPricesByQuote(quoteId);
		}

		public float GetTotalMaterialPricesByQuote(int quoteId)
		{
			return _lazy.Value.GetTotalMaterialPricesByQuote(quoteId);
		}

		public bool HasUnsyncedHoursAndCotsQuote(int quoteId)
		{
			return _lazy.Value.HasUnsyncedHoursAndCotsQuote(quoteId);
		}

		public bool HasUnsyncedMaterialQuote(int quoteId)
		{
			return _lazy.Value.HasUnsyncedMaterialQuote(quoteId);
		}

		public QuoteModel GetQuoteModel(int quoteId)
		{
			return _lazy.Value.GetQuoteModel(quoteId);
		}
	}
}
