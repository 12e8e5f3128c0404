/*
 * Builds an article stock entry from a parsed query item, turning its stock level text into a
 * number.
 */
using System.Globalization;
using NorbeVio.Dal.XmlModels.ArticleQuery;

namespace NorbeVio.Bll.Models
{
    public class ArticleQueryItemModel
    {
        public ArticleQueryItemModel(ArticleQueryItem item)
        {
            Name = item.Name;
            Owner = item.Owner;
            Phone = item.Phone;
            // A comma decimal is accepted by swapping it for a dot, so "12,5" gives 12.5; null or
            // empty gives 0. Text that still fails invariant parsing, such as "1.234,5", throws.
            StockLevel = !string.IsNullOrEmpty(item.StockLevel)
                ? float.Parse(item.StockLevel.Replace(',', '.'), CultureInfo.InvariantCulture)
                : 0;
            StoreType = item.StoreType;
        }
        public string StoreType { get; set; }
        public float StockLevel { get; set; }
        public string Phone { get; set; }
        public string Owner { get; set; }
        public string Name { get; set; }
    }
}
