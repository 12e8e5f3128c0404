/*
 * Immutable pair of an invoice type's display name and id.
 */
namespace NorbeVio.Bll.Models
{
    public class InvoiceTypeModel
    {
        public string Name { get; }
        public int Id { get; }
        public InvoiceTypeModel(string name, int id)
        {
            Name = name;
            Id = id;
        }
    }
}
