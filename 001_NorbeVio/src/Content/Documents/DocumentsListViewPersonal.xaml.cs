using NorbeVio.Bll.Constants;

namespace NorbeVio.Content.Documents
{
	/// <summary>
	/// Department variant of the document list page.
	/// </summary>
	public class DocumentsListViewPersonal : DocumentsListView
	{
	    public DocumentsListViewPersonal()
        {
		}
	}
}
