/*
 * Order kinds stored as numbers in groups (0 to 4, 10 to 12, and 20 upward). The numbering has
 * gaps, so numbers such as 24, 29, 30, 37, 40 and 43 have no name.
 */
namespace NorbeVio.Dal.Enums
{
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
        ATS = 23,
        FBS = 25,
        FBSInstallation = 26,
        FBSService = 27,
        Inspection = 28,
        InstallationContract = 31,
        InterneOrdre = 32,
        Mails = 33,
        Materiellbestilling = 34,
        Orderbank = 35,
        QueryHost = 36,
        Rekruttering = 38,
        Rental = 39,
        Sale = 41,
        SalesOrder = 42,
        Voicemails = 44,
        Warehouse = 45,
        Worksheet = 46,
        BookingOrder = 47,
        BookingService = 48,
        IncidentReport = 49,
        OrdreMAOrder = 50,
        BoligOrdrePlusAvFall = 51,
        BoligordrePlusUnderAvviklingAvFall = 52,
        // Other names the code gives these types.
        Order = WorkOrder,
        Arbeidsordre = WorkOrder,
        Installasjonsordre = InstallationOrder,
        Installation = InstallationOrder,
        Reklamasjonsordre = RepairOrder,
        Repair = RepairOrder,
        /// <summary>
        /// ServiceReport equals RepairOrder (11), not ServiceOrder (12).
        /// </summary>
        ServiceReport = RepairOrder,
        Service = ServiceOrder,
        InstallationService = ServiceOrder,
        MaintenanceOrder = ServiceOrder,
        /// <summary>
        /// T1Service, HistoricalOrder and OperationOrder are new values 54, 55 and 53, not aliases,
        /// even though they sit among the aliases.
        /// </summary>
        T1Service = 54,
        HistoricalOrder = 55,
        OperationOrder = 53
    }
}
