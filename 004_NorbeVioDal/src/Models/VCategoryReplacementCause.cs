/*
 * Has the same shape as VBaseCategory but reads from CategoryReplacementCauseView; Column
 * attributes map ID_Kategori and Navn to CategoryId and Name.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    [TableAttribute("CategoryReplacementCauseView")]
    public class VCategoryReplacementCause
    {
        [Column("ID_Kategori")]
        public int CategoryId { get; set; }

        public string IdBaksystem { get; set; }

        [Column("Navn")]
        public string Name { get; set; }
    }
}
