namespace NorbeVio.Dal.Enums
{
    /// <summary>
    /// The gaps separate order families (0-4, 10-12, 20-22); new values should go into the matching
    /// range.
    /// </summary>
    public enum OrderType
    {
        WorkOrder = 0,
        PickOrder = 1,
        InventoryOrder = 2,
        ProjectPickOrder = 3,
        ProductionPickOrder = 4,
        InstallationOrder = 10,
        RepairOrder = 11,
        ServiceOrder = 12,
        CountingOrder = 20,
        TransferOrder = 21,
        PurchaseOrder = 22,
    }
}
