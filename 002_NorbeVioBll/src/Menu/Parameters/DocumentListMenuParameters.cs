/*
 * Holds the inputs for the document list menu, whose id is fixed to DocumentListMenu: the order
 * and quote ids plus flags for history mode, thumbnail mode and whether any document templates
 * exist.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class DocumentListMenuParameters : MenuParameters
	{
		public int OrderId { get; set; }
		public int QuoteId { get; set; }
		public bool IsHistoryMode { get; }
		public bool IsThumbnailMode { get; }
		public bool HasAnyDocumentTemplates { get; }

		/// <summary>
		/// Mind the argument order: orderId is first and quoteId is last, after the three flags.
		/// OrderId and QuoteId can still be changed after construction.
		/// </summary>
		public DocumentListMenuParameters(int orderId, bool isHistoryMode, bool isThumbnailMode, bool hasAnyDocumentTemplates, int quoteId) : base(MenuId.DocumentListMenu)
		{
			OrderId = orderId;
			IsHistoryMode = isHistoryMode;
			IsThumbnailMode = isThumbnailMode;
			HasAnyDocumentTemplates = hasAnyDocumentTemplates;
			QuoteId = quoteId;
		}
	}
}
