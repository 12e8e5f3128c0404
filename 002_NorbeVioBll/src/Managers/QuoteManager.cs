/*
 * Handles quotes: it searches and loads them from a quote list view, reports whether a quote's
 * material and hours-and-costs lines still lack synced prices, totals their prices, and deletes a
 * quote together with its dependent rows. Reads for listing and loading go through the view
 * repository, while deletion works on the quote order table and the tables that reference it by
 * FR_QuoteOrder. Both search and single lookup end in CreateQuoteModel, so a view row is mapped to
 * a model the same way on both paths.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
	public class QuoteManager : IQuoteManager
	{
		private readonly IFileRepository _fileRepository;
		private readonly IDocumentRepository _documentRepository;
		/// <summary>
		/// This is the view repository used for searching and loading quotes; the quote row itself
		/// is removed through _quoteOrderRepository.
		/// </summary>
		private readonly IQuoteListViewRepository _quoteRepository;
		private readonly IDescriptionRepository _descriptionRepository;
		private readonly IQuoteOrderRepository _quoteOrderRepository;
		private readonly IQuoteOrderMaterialRepository _quoteOrderMaterialRepository;
		private readonly IQuoteOrderHoursAndCostsRepository _quoteOrderHoursAndCostsRepository;

		public QuoteManager(IFileRepository fileRepository, IDocumentRepository documentRepository, IQuoteListViewRepository quoteRepository, IQuoteOrderRepository quoteOrderRepository, IDescriptionRepository descriptionRepository, IQuoteOrderMaterialRepository quoteOrderMaterialRepository, IQuoteOrderHoursAndCostsRepository quoteOrderHoursAndCostsRepository)
		{
			_fileRepository = fileRepository;
			_documentRepository = documentRepository;
			_quoteRepository = quoteRepository;
			_quoteOrderRepository = quoteOrderRepository;
			_descriptionRepository = descriptionRepository;
			_quoteOrderMaterialRepository = quoteOrderMaterialRepository;
			_quoteOrderHoursAndCostsRepository = quoteOrderHoursAndCostsRepository;
		}

		/// <summary>
		/// PricesSynced is a boolean on hours-and-costs lines but a number on material lines, where
		/// 0 means not synced; HasUnsyncedMaterialQuote tests for 0.
		/// </summary>
		public bool HasUnsyncedHoursAndCotsQuote(int quoteId)
		{
			return _quoteOrderHoursAndCostsRepository.Any(quote => quote.PricesSynced == false && quote.FR_QuoteOrder == quoteId);
		}

		public bool HasUnsyncedMaterialQuote(int quoteId)
		{
			return _quoteOrderMaterialRepository.Any(quote => quote.PricesSynced == 0 && quote.FR_QuoteOrder == quoteId);
		}

		/// <summary>
		/// The sum is computed by the repository; this method only passes the quote id through.
		/// </summary>
		public float GetTotalMaterialPricesByQuote(int quoteId)
		{
			return _quoteOrderMaterialRepository.GetPriceSum(quoteId);
		}

		public float GetTotalHoursAndCostPricesByQuote(int quoteId)
		{
			return _quoteOrderHoursAndCostsRepository.GetPriceSum(quoteId);
		}

		/// <summary>
		/// Combines the two unsynced checks: the hours-and-costs query runs first, then the
		/// material query, and the result is true if either table has an unsynced line for the
		/// quote.
		/// </summary>
		public bool HasEntriesWithoutPrice(int quoteId)
		{
			var test1 = _quoteOrderHoursAndCostsRepository.Any(quote => quote.PricesSynced == false && quote.FR_QuoteOrder == quoteId);
			return _quoteOrderMaterialRepository.Any(quote => quote.PricesSynced == 0 && quote.FR_QuoteOrder == quoteId)
				|| test1;
		}

		/// <summary>
		/// Dependent rows are removed in this order: descriptions, materials, hours and costs,
		/// files, documents. The quote order itself is removed last, after every row that points to
		/// it through FR_QuoteOrder or the file lookup has been removed.
		/// </summary>
		public void DeleteQuote(QuoteModel quoteModel)
		{
			var descriptions = _descriptionRepository.Get(description => description.FR_QuoteOrder == quoteModel.QuoteId);
			foreach (var description in descriptions)
			{
				_descriptionRepository.Remove(description);
			}

			var materials = _quoteOrderMaterialRepository.Get(material => material.FR_QuoteOrder == quoteModel.QuoteId);
			foreach (var material in materials)
			{
				_quoteOrderMaterialRepository.Remove(material);
			}

			var hoursAndCosts = _quoteOrderHoursAndCostsRepository.Get(hoursAndCost => hoursAndCost.FR_QuoteOrder == quoteModel.QuoteId);
			foreach (var hoursAndCost in hoursAndCosts)
			{
				_quoteOrderHoursAndCostsRepository.Remove(hoursAndCost);
			}

			var files = _fileRepository.GetFilesbyQuoteId(quoteModel.QuoteId);
			foreach (var file in files)
			{
				_fileRepository.Remove(file);
			}

			var documents = _documentRepository.Get(document => document.FR_QuoteOrder == quoteModel.QuoteId);
			foreach (var document in documents)
			{
				_documentRepository.Remove(document);
			}

			var quoteOrder = _quoteOrderRepository.FirstOrDefault(quote => quote.ID_QuoteOrder == quoteModel.QuoteId);
			_quoteOrderRepository.Remove(quoteOrder);
		}

		/// <summary>
		/// A null or empty searchText produces a null filter, which is handed to the repository as
		/// is.
		/// </summary>
		public List<QuoteModel> GetQuotes(string searchText)
		{
			Expression<System.Func<VQuoteList, bool>> expr = CreateSearchExpression(searchText);

			var quotes = _quoteRepository.Get(expr);

			return quotes.Select(CreateQuoteModel).ToList();
		}

		/// <summary>
		/// Matches when the lowered search text occurs anywhere in the lowered customer name,
		/// backoffice id or quote name. For example "ab" matches a quote named "Slab repair"
		/// regardless of case.
		/// </summary>
		private Expression<System.Func<VQuoteList, bool>> CreateSearchExpression(string searchText)
		{
			if (string.IsNullOrEmpty(searchText))
			{
				return null;
			}

			// Lowered once outside the expression so the lambda captures a single prepared value.
			string tempSearchText = searchText.ToLower();
			return quote => (quote.CustomerName.ToLower().Contains(tempSearchText)
				|| quote.IdBackoffice.ToLower().Contains(tempSearchText)
				|| quote.Name.ToLower().Contains(tempSearchText));
		}

		public QuoteModel GetQuoteModel(int quoteId)
		{
			var vQuote = _quoteRepository.FirstOrDefault(quote => quote.ID_QuoteOrder == quoteId);
			return CreateQuoteModel(vQuote);
		}

		/// <summary>
		/// A null view row gives a null model, which is how GetQuoteModel reports an unknown quote
		/// id. Status and AmountLimitExceededStatus are cast straight from their stored numbers, so
		/// a number with no matching enum member still produces an enum value without a name.
		/// </summary>
		private QuoteModel CreateQuoteModel(VQuoteList entity)
		{
			if (entity == null)
			{
				return null;
			}

			return new QuoteModel
			{
				IdBackoffice = entity.IdBackoffice,
				QuoteId = entity.ID_QuoteOrder,
				CustomerId = entity.FR_Kunde,
				EmployeeId = entity.FR_Ansatte,
				Name = entity.Name,
				Status = (Enums.QuoteOrderStatus)entity.Status,
				CreateDate = entity.CreateDateTime,
				CustomerBackofficeId = entity.CustomerBackofficeId,
				CustomerName = entity.CustomerName,
				WorkplaceAddressName = entity.WorkplaceAddressName,
				WorkplaceAddress1 = entity.WorkplaceAddress1,
				WorkplaceAddress2 = entity.WorkplaceAddress2,
				WorkplaceAddress3 = entity.WorkplaceAddress3,
				WorkplaceAddress4 = entity.WorkplaceAddress4,
				WorkplaceStreetNo = entity.WorkplaceStreetNo,
				WorkplacePostcode = entity.WorkplacePostcode,
				WorkplaceTown = entity.WorkplaceTown,
				WorkplaceCountry = entity.WorkplaceCountry,
				WorkplaceLatitude = entity.WorkplaceLatitude,
				WorkplaceLongitude = entity.WorkplaceLongitude,
				ValidUntilDate = entity.ValidUntilDate,
				AmountLimitExceededStatus = (Enums.QuoteOrderAmountLimitExceededStatus)entity.AmountLimitExceededStatus,
				SortQuoteId = entity.SortQuoteId,
				SortAddress1 = entity.SortAddress1,
				SortAddress2 = entity.SortAddress2,
				OrderDescriptionLine = entity.OrderDescriptionLine
			};
		}
	}
}
