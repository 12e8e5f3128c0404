/*
 * Reads categories from CategoryDiscrepancyView; Column attributes map ID_Kategori and Navn onto
 * the English property names.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    [TableAttribute("CategoryDiscrepancyView")]
    public class VBaseCategory
    {
        [Column("ID_Kategori")]
        public int CategoryId { get; set; }

        public string IdBaksystem { get; set; }

        [Column("Navn")]
        public string Name { get; set; }
    }
}
