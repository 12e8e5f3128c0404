/*
 * Plain settings row for one store: number, name, backsystem id, flags for visibility, counting,
 * quantity counting and ignoring suppliers, plus the EndOfLifeStore value.
 */
namespace NorbeVio.Bll.Models
{
    public class StoreModel
    {
        public int StoreNumber { get; set; }

        public string StoreName { get; set; }

        public string BacksystemId { get; set; }

        public bool ShowsStore { get; set; }

        public bool IsCountingAllowed { get; set; }

        public bool ShowQuantityCounting { get; set; }

        public bool IsSupplierIgnored { get; set; }

        public int EndOfLifeStore { get; set; }
    }
}
