using NorbeVio.Bll.Constants;

namespace NorbeVio.Content.Documents
{
	/// <summary>
	/// Quote variant of the document list page.
	/// </summary>
	public class DocumentsListViewQuote : DocumentsListView
	{
	    public DocumentsListViewQuote()
        {
		}
	}
}
