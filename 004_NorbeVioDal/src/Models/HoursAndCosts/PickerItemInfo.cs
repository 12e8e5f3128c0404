/*
 * Id and name pair for a picker entry; the parameterless constructor leaves Id at 0 and Name null.
 */
namespace NorbeVio.Dal.Models.HoursAndCosts
{
    public class PickerItemInfo
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public PickerItemInfo() { }

        public PickerItemInfo(int id, string name)
        {
            Id = id;
            Name = name;
        }
    }
}
