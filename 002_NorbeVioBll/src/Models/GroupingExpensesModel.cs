/*
 * Pairs a grouping value with a price; both are set through the constructor and stay editable.
 */
namespace NorbeVio.Bll.Models
{
    public class GroupingExpensesModel
    {

        public GroupingExpensesModel(string grouping, double price)
        {
            Grouping = grouping;
            Price = price;
        }

        public string Grouping { get; set; }
        public double Price { get; set; }
    }
}
