using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models
{
    /// <summary>
    /// Represents wrapper for a store object.
    /// </summary>
    public class StoreViewItemModel
    {
        /// <summary>
        /// Creates a new instance of StoreViewItemModel.
        /// </summary>
        public StoreViewItemModel(Lager entity)
        {
            // Entity must not be null: IgnoreSupplier reads through it on every access.
            Entity = entity;
            // StoreNumber is copied once and is not kept in step if Entity changes later.
            StoreNumber = entity.LagerNr;
        }

        /// <summary>
        /// The store number id.
        /// </summary>
        public int StoreNumber { get; set; }

        /// <summary>
        /// The full store value.
        /// </summary>
        public Lager Entity { get; set; }

        /// <summary>
        /// Returns whether store supplier(s) is ignored. 
        /// </summary>
        public bool IgnoreSupplier => Entity.IgnoreSupplierInOwnStore;
    }
}
