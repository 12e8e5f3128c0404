/*
 * Result holder with four integer counts: Items, Installed, Planned and Remaning.
 */
namespace NorbeVio.Dal.Models.Results
{
    public class UsedMaterialsInfo
    {
        public int Items { get; set; }

        public int Installed { get; set; }

        public int Planned { get; set; }

        public int Remaning { get; set; }
    }
}
