/*
 * Serves checklist report data from a history model received from a remote service instead of from
 * local tables. Checklist lines and the checklist header are copied field by field out of the
 * model. The order header and category names reuse the static builders of
 * RemoteOrderReportDataProvider. Only the order contacts are read through the local report
 * repository. Sections that do not apply to a checklist report return new empty lists.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.XmlModels.EquipmentHistory;

namespace NorbeVio.Bll.Reporting
{
    /// <summary>
    /// generates a report from remote service data
    /// </summary>
    public class RemoteChecklistReportDataProvider : IChecklistReportDataProvider
    {
        /// <summary>
        /// The model supplies all data except the contacts. It is read on every call and never
        /// changed here.
        /// </summary>
        private readonly ChecklistReportHistoryModel _model;
        private readonly IReportOrderSummaryRepository _reportRepository;

        public RemoteChecklistReportDataProvider(ChecklistReportHistoryModel model,
            IReportOrderSummaryRepository reportRepository)
        {
            _model = model;
            _reportRepository = reportRepository;
        }

        /// <summary>
        /// Copies each history entry into a new report item, keeping the model's order, so an empty
        /// history yields an empty list.
        /// </summary>
        public List<VReportChecklistItem> GetChecklistItemsValues()
        {
            var list = new List<VReportChecklistItem>();
            foreach (var historyItem in _model.History)
            {
                var item = new VReportChecklistItem
                {
                    Info = historyItem.Info,
                    Unit = historyItem.Unit,
                    HandymanNo = historyItem.HandymanNo,
                    Text = historyItem.Text,
                    ActivateSubitemsValue = historyItem.ActivateSubitemsValue,
                    Datatype = historyItem.Datatype,
                    HSChecklistID = historyItem.HSChecklistID,
                    IntNumber = historyItem.IntNumber,
                    Level = historyItem.Level,
                    Pos = historyItem.Pos,
                    ShowTime = historyItem.ShowTime,
                    State = historyItem.State
                };

                list.Add(item);
            }

            return list;
        }

        public VReportChecklist GetChecklistValues()
        {
            var header = _model.Header;
            // HandymanNo takes the model's ReportChecklistId rather than a header field. Both
            // signature dates are written as text with the same pattern as
            // RemoteCommon.OutputDateTimeFormat, but spelled out here, so changing that constant
            // does not change these dates. ChecklistTypeID and HSChecklistTypeID get fixed values
            // ("" and 0) instead of header values.
            var checklist = new VReportChecklist
            {
                HandymanNo = _model.ReportChecklistId,
                CustomerSignature = header.CustomerSignature,
                UserSignatureDate = header.UserSignatureDate.ToString("yyyy-MM-dd HH:mm:ss"),
                HSChecklistID = header.HSChecklistID,
                UserSignature = header.UserSignature,
                CustomerSignatureDate = header.CustomerSignatureDate.ToString("yyyy-MM-dd HH:mm:ss"),
                CustomerSignatureName = header.CustomerSignatureName,
                ChecklistTypeID = "",
                Comment = header.Comment,
                DisplayChecklistName = header.DisplayChecklistName,
                Footer = header.Footer,
                HSChecklistTypeID = 0,
                NoCustomerSignatureReason = header.NoCustomerSignatureReason
            };

            return checklist;
        }

        public List<VReportPicture> GetDocumentListValues()
        {
            // Always returns an empty list: no pictures are taken from the remote model.
            return new List<VReportPicture>();
        }


        public int GetChecklistTypeId()
        {
            var checklistId = _model.ReportChecklistTypeId;
            return checklistId;
        }

        public int GetOrderType()
        {
            return _model.OrderInfo.OrderType;
        }

        public VReportOrderSummary GetHeaderValues()
        {
            var order = _model.OrderInfo;
            return RemoteOrderReportDataProvider.BuildOrderSummary(order);
        }

        public MissingOrderReportValues GetMissingValues()
        {
            var order = _model.OrderInfo;
            return RemoteOrderReportDataProvider.BuildMissingValues(order);
        }

        public List<VReportOrderContact> GetOrderContactsValues()
        {
            // Contacts are the one section read from local storage, keyed by the model's
            // ReportOrderId.
            return _reportRepository.GetOrderContactsValues(_model.ReportOrderId);
        }

        public List<VReportHoursAndCosts> GetHoursAndCostsValues()
        {
            // not relevant
            return new List<VReportHoursAndCosts>();
        }

        public List<VReportDescription> GetDescriptionValues()
        {
            // not relevant
            return new List<VReportDescription>();
        }

        public List<VReportMaterial> GetMaterialsValues()
        {
            // not relevant
            return new List<VReportMaterial>();
        }

        public List<VReportInstallation> GetOrderInstallationsValues()
        {
            // not relevant
            return new List<VReportInstallation>();
        }
    }
}
