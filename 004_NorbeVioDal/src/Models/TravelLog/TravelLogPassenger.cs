/*
 * Named passenger with a distance; the only constructor needs both values, so C# provides no
 * parameterless one.
 */
namespace NorbeVio.Dal.Models.TravelLog
{
    public class TravelLogPassenger
    {
        public string Name { get; set; }
        public double Distance { get; set; }

        public TravelLogPassenger(string name, double distance)
        {
            Name = name;
            Distance = distance;
        }
    }
}
