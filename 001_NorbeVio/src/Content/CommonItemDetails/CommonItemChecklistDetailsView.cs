/*
 * Checklist variant of the item details view, adding nothing beyond its base view.
 */
namespace NorbeVio.Content.CommonItemDetails
{
    public class CommonItemChecklistDetailsView : CommonItemDetailsView
    {
        public CommonItemChecklistDetailsView()
        {
        }
    }
}
