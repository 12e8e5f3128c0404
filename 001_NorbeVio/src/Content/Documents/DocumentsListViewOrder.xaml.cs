using NorbeVio.Bll.Constants;

namespace NorbeVio.Content.Documents
{
	/// <summary>
	/// Order variant of the document list page, kept as its own type so it can be paired with its
	/// own view model.
	/// </summary>
	public class DocumentsListViewOrder : DocumentsListView
	{
	    public DocumentsListViewOrder()
        {
		}
	}
}
