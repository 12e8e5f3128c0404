/*
 * Holds the order, installation, purchase order and optional quote identifiers for a material
 * search, all fixed at construction, plus a view mode.
 */
namespace NorbeVio.Content.MaterialSearch
{
    public class MaterialSearchContextData
    {
        public int OrderId { get; }
        public int? QuoteId { get; }
        public int InstallationId { get; }
        public int PurchaseOrderId { get; }
        /// <summary>
        /// The only settable property, so the mode can change after construction while the
        /// identifiers cannot.
        /// </summary>
        public MaterialSearchViewModel.ViewMode Mode { get; set; }
        
        public MaterialSearchContextData(int orderId, int installationId, int purchaseOrderId, MaterialSearchViewModel.ViewMode mode, int? quoteId = null)
        {
            OrderId = orderId;
            InstallationId = installationId;
            PurchaseOrderId = purchaseOrderId;
            Mode = mode;
            QuoteId = quoteId;
        }
    }
}
