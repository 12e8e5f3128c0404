/*
 * Fetches report sections for many orders at once. GetHeaderValues lists the order headings. Each
 * other method takes a set of order ids, joins them into an IN list and reads the matching rows
 * from one report view. All section queries except those for contacts and installations keep only
 * rows with Changed = 1.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class ReportMultipleDevicesRepository : BaseRepositoryAsync<VReportOrderSummary>, IReportMultipleDevicesRepository
    {
        public List<VReportOrderSummary> GetHeaderValues()
        {
            // Returns every heading whose OrderStatus is neither 5 nor 8, with no filter on order
            // id.
            return GetRows<VReportOrderSummary>("SELECT * FROM ReportHeadingView WHERE OrderStatus <> 5 AND OrderStatus <> 8");
        }

        /// <summary>
        /// The ids become a comma list, so (12, 15) gives "IN (12,15)"; called with no ids, the
        /// text is "IN ()". Descriptions come oldest first by DescriptionDate.
        /// </summary>
        public List<VReportDescription> GetDescriptionValues(params int[] orderIds)
        {
            return GetRows<VReportDescription>("SELECT * FROM ReportDescriptionView " +
                                              $"WHERE OrderNumber IN ({string.Join(",", orderIds)}) AND Changed = 1 ORDER BY DescriptionDate ASC");
        }

        public List<VReportHoursAndCosts> GetHoursAndCostsValues(params int[] orderIds)
        {
            return GetRows<VReportHoursAndCosts>("SELECT * FROM ReportHoursAndCostsView " +
                                                $"WHERE OrderNumber IN ({string.Join(",", orderIds)}) AND Changed = 1");
        }

        public List<VReportMaterial> GetMaterialsValues(params int[] orderIds)
        {
            return GetRows<VReportMaterial>("SELECT * FROM ReportMaterialView " +
                                           $"WHERE OrderNumber IN ({string.Join(",", orderIds)}) AND Changed = 1");
        }

        public List<VReportChecklist> GetChecklistValues(params int[] orderIds)
        {
            // Checklist headings key the order on HandymanNo, and equipment and pictures key it on
            // FR_Ordre; the other views use OrderNumber or OrderContactOrderId.
            return GetRows<VReportChecklist>("SELECT * FROM ReportChecklistHeadingView " +
                                            $"WHERE HandymanNo IN ({string.Join(",", orderIds)}) AND Changed = 1");
        }

        public List<VReportEquipment> GetServiceTasksValues(params int[] orderIds)
        {
            return GetRows<VReportEquipment>("SELECT * FROM ReportEquipmentView " +
                                            $"WHERE FR_Ordre IN ({string.Join(",", orderIds)}) AND Changed = 1");
        }

        public List<VReportPicture> GetDocumentListValues(params int[] orderIds)
        {
            return GetRows<VReportPicture>("SELECT * FROM ReportPictureView " +
                                          $"WHERE FR_Ordre IN ({string.Join(",", orderIds)}) AND Changed = 1"
                );
        }

        public List<VReportOrderContact> GetOrderContactsValues(params int[] orderIds)
        {
            // Contacts and installations are not limited to Changed rows.
            return GetRows<VReportOrderContact>("SELECT * FROM ReportOrderContactsView " +
                                               $"WHERE OrderContactOrderId IN ({string.Join(",", orderIds)})");
        }

        public List<VReportInstallation> GetOrderInstallationsValues(params int[] orderIds)
        {
            return GetRows<VReportInstallation>("SELECT * FROM ReportInstallationView " +
                                               $"WHERE OrderNumber IN ({string.Join(",", orderIds)})");
        }
    }
}
