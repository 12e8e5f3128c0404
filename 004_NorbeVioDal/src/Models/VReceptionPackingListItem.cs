/*
 * Adds no members; it reuses PakkseddelVare's properties but reads them from
 * ReceptionPackingListItemView.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    [TableAttribute("ReceptionPackingListItemView")]
    public class VReceptionPackingListItem : PakkseddelVare
    {
    }
}
