/*
 * Fields a list can be grouped by. None is 0, and the other primary members count up by one in
 * declaration order, from OrderList_Priority = 1 to _ErpResponsibleDepartmentId = 24.
 */
using NorbeVio.Resource;

namespace NorbeVio.Bll.Enums
{
    public enum GroupingFieldId
    {
        None = 0,
        OrderList_Priority,
        OrderList_CustomerNameForGroupings,
        OrderList_StartDateForGroupings,
        OrderList_FinishDateForSorting,
        OrderList_ReceivedDate,
        OrderList_Category,
        OrderList_Extra1Category,
        OrderList_Extra2Category,
        OrderList_MainOrderForGrouping,
        OrderList_EquipmentNameForGrouping,
        EventList_Template,
        EventList_StateName,
        TravelLog_DayOfTrip,
        week_1,
        week_2,
        month,
        _ErpDepartmentName,
        _ErpResponsibleDepartmentName,
        _ErpResponsibleBranchName,
        _ErpDepartmentId,
        Status,
        _ErpOfficialInChargeName,
        _ErpResponsibleBranchId,
        _ErpResponsibleDepartmentId,
        /// <summary>
        /// These aliases share numbers with earlier members: EventTitle is 11, DoNotGroup is 0 and
        /// ServiceCall_Date is 13, so either name yields the same value.
        /// </summary>
        EventTitle = EventList_Template,
        DoNotGroup = None,
        ServiceCall_Date = TravelLog_DayOfTrip
    }
}
