/*
 * Supplies report sections for several orders at once. The header list takes no arguments;
 * description, hours and costs, materials, checklist, service tasks, pictures, installations and
 * contacts each take a set of order ids.
 */
using NorbeVio.Dal.Models;
using System.Collections.Generic;
using NorbeVio.Dal.Interfaces.Base;

namespace NorbeVio.Dal.Interfaces
{
    public interface IReportMultipleDevicesRepository : IBaseRepository<VReportOrderSummary>
    {
        List<VReportOrderSummary> GetHeaderValues();
        /// <summary>
        /// Because of params, callers may pass ids one by one, pass an array, or pass none, which
        /// gives an empty array.
        /// </summary>
        List<VReportDescription> GetDescriptionValues(params int[] orderIds);
        List<VReportHoursAndCosts> GetHoursAndCostsValues(params int[] orderIds);
        List<VReportMaterial> GetMaterialsValues(params int[] orderIds);
        List<VReportChecklist> GetChecklistValues(params int[] orderIds);
        List<VReportEquipment> GetServiceTasksValues(params int[] orderIds);
        List<VReportPicture> GetDocumentListValues(params int[] orderIds);
        List<VReportInstallation> GetOrderInstallationsValues(params int[] orderIds);
        List<VReportOrderContact> GetOrderContactsValues(params int[] orderIds);
    }
}
