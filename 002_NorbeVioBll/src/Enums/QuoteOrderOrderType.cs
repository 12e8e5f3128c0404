/*
 * Order kinds for quotes, with values 0, 10 and 11, each also reachable through one alias.
 */
namespace NorbeVio.Bll.Enums
{
    public enum QuoteOrderOrderType
    {
        ForWorkOrder,
        ForInstallationOrder = 10,
        ForRepairOrder = 11,
        Order = ForWorkOrder,
        Repair = ForRepairOrder,
        InstallationService = ForInstallationOrder
    }
}
