/*
 * Result row for an installation: ID_Installation and IdBaksystem identifiers, the name, an
 * integer EquipmentType and an InstallationExists flag.
 */
namespace NorbeVio.Dal.Models.Results
{
    public class OrderInstallationResult
    {
        public int ID_Installation { get; set; }

        public string IdBaksystem { get; set; }

        public string InstallationName { get; set; }

        public int EquipmentType { get; set; }

        public bool InstallationExists { get; set; }
    }
}
