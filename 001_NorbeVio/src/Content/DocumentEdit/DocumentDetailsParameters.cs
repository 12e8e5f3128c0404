/*
 * Shared base for document detail parameters: order, checklist, document and quote ids, a comment,
 * a viewer-navigation flag, and an IsSingleFile value each subclass supplies.
 */
namespace NorbeVio.Content.DocumentEdit
{
	public abstract class DocumentDetailsParameters
    {
        public int OrderId { get; set; }
        public int ChecklistId { get; set; }
        public int DocumentId { get; set; }
        public int QuoteId { get; set; }
        public string Comment { get; set; }
        public bool ShouldNavigateToViewer { get; set; }

        public abstract bool IsSingleFile { get; }
    }
}
