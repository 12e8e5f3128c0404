/*
 * Holds one supplier entry: ids, name, article count, organisation number and settings. The
 * constructor sets all of these except ConnectionInfoId, which stays 0 until assigned.
 */
namespace NorbeVio.Bll.Models
{
    public class SupplierItemModel
    {
        public SupplierItemModel(int grossistId, string idBaksystem, string navn, int antallPoster, string orgNumber, int supplierSettings)
        {
            Id = grossistId;
            BackOfficeId = idBaksystem;
            Name = navn;
            NumberOfArticles = antallPoster;
            OrgNumber = orgNumber;
            SupplierSettings = supplierSettings;
        }

        public int Id { get; set; }

        public string BackOfficeId { get; set; }

        public string Name { get; set; }

        public int NumberOfArticles { get; set; }

        public string OrgNumber { get; set; }

        public int ConnectionInfoId { get; set; }

        public int SupplierSettings { get; set; }

        public string FormattedSupplierName
        {
            get
            {
                if (string.IsNullOrEmpty(BackOfficeId))
                {
                    return Name;
                }

                // Follows the same rule as the store name: a non-empty BackOfficeId is joined to
                // Name with " - ", so "7" and "Pipes" give "7 - Pipes"; otherwise only Name is
                // returned.
                return BackOfficeId + " - " + Name;
            }
        }
    }
}
