/*
 * Holds one stock location for an article: its store type, name, owner, phone and stock level.
 */
namespace NorbeVio.Bll.Models
{
    public class ArticleLocationModel
    {
        public int StoreType { get; set; }
        public string Name { get; set; }
        public string Owner { get; set; }
        public double StockLevel { get; set; }
        public string Phone { get; set; }
    }
}
