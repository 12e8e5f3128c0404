/*
 * Turns an order history model delivered by a remote service into the report rows used by the
 * reporting layer. The static builders copy one model object or list into the matching report view
 * type, mostly field by field, with a few conversions and some fields set to fixed values.
 * RemoteChecklistReportDataProvider calls two of them for its order header and category names.
 * RemoteOrderReportDataProvider wraps one model and answers each report section by passing the
 * matching part of the model to a builder, except installations, which it reads from the local
 * report repository.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.XmlModels.EquipmentHistory;
using OrderContact = NorbeVio.Dal.XmlModels.EquipmentHistory.OrderContact;
using OrderInstallation = NorbeVio.Dal.XmlModels.EquipmentHistory.OrderInstallation;

namespace NorbeVio.Bll.Reporting
{
    /// <summary>
    /// Holds the shared text pattern for date and time fields in remote-built reports: four-digit
    /// year, month, day, then a 24-hour clock, so a time of 2:05 PM becomes 14:05:00. In a custom
    /// DateTime format, ':' is replaced by the current culture's time separator.
    /// </summary>
    public static class RemoteCommon
    {
        /// <summary>
        /// Declared static readonly rather than const, so callers read the value at run time
        /// instead of having it copied in when they compile.
        /// </summary>
        public static readonly string OutputDateTimeFormat = "yyyy-MM-dd HH:mm:ss";
    }

    /// <summary>
    /// generates a report from remote service data
    /// </summary>
    public class RemoteOrderReportDataProvider : IOrderReportDataProvider
    {
        /// <summary>
        /// The wrapped remote model. Each section getter reads it afresh, and nothing is cached or
        /// changed.
        /// </summary>
        private readonly OrderReportHistoryModel _model;
        /// <summary>
        /// Used only for installations, which are looked up by the model's Report_OrderID.
        /// </summary>
        private readonly IReportOrderSummaryRepository _reportOrderSummaryRepository;

        /// <summary>
        /// Only stores the model and the repository; no data is read until a getter runs.
        /// </summary>
        public RemoteOrderReportDataProvider(OrderReportHistoryModel model,
            IReportOrderSummaryRepository reportOrderSummaryRepository)
        {
            _model = model;
            _reportOrderSummaryRepository = reportOrderSummaryRepository;
        }

        /// <summary>
        /// Builds the report header from an order's info. Most fields are copied unchanged. Dates
        /// become text through RemoteCommon.OutputDateTimeFormat, two text fields are parsed to
        /// integers, FixedPrice is rounded to a whole number, and three grouping flags become
        /// booleans. The installation and person-in-charge fields are not taken from the order and
        /// get fixed values ("" or 0).
        /// </summary>
        public static VReportOrderSummary BuildOrderSummary(OrderInfo order)
        {
            // int.TryParse leaves the out value at 0 when parsing fails, and its success flag is
            // not checked. So a null, empty or non-numeric ShowParticipantNumber becomes 0, while
            // "3" becomes 3.
            int.TryParse(order.ShowParticipantNumber, out var showParticipantNumber);
            // The same rule applies to HideDescriptionDate. The default integer style allows
            // surrounding spaces, so " 1 " parses to 1, while "yes" gives 0.
            int.TryParse(order.HideDescriptionDate, out var hideDescriptionDate);

            // Math.Round by default rounds halves to the even neighbour before the int cast, so a
            // FixedPrice of 2.5 gives 2 and 3.5 gives 4. UseGrouping1 to UseGrouping3 are true
            // only when the source value is exactly 1; any other value, such as 2, gives false.
            // OrderDateTime is copied directly from OrderDate, without the ToString formatting the
            // other dates get.
            var summary = new VReportOrderSummary
            {
                CustomerName = order.CustomerName,
                Requisition = order.Requisition,
                StartDate = order.StartDate.ToString(RemoteCommon.OutputDateTimeFormat),
                FinishDate = order.FinishDate.ToString(RemoteCommon.OutputDateTimeFormat),
                OrderType = order.OrderType,
                HandymanNo = order.HandymanNo,
                Category0Label = order.Category0Label,
                Category10Label = order.Category10Label,
                Category1Label = order.Category1Label,
                Category999Label = order.Category999Label,
                CompanyAddress1 = order.CompanyAddress1,
                CompanyAddress2 = order.CompanyAddress2,
                CompanyName = order.CompanyName,
                CompanyPostalArea = order.CompanyPostalArea,
                CompanyPostalCode = order.CompanyPostalCode,
                CompanyStreetNo = order.CompanyStreetNo,
                Contact = order.Contact,
                CustomerAddress1 = order.CustomerAddress1,
                CustomerAddress2 = order.CustomerAddress2,
                CustomerAddress3 = order.CustomerAddress3,
                CustomerAddress4 = order.CustomerAddress4,
                CustomerAddressName = order.CustomerAddressName,
                CustomerBackofficeID = order.CustomerBackofficeID,
                CustomerCountry = order.CustomerCountry,
                CustomerEmail = order.CustomerEmail,
                CustomerPostalArea = order.CustomerPostalArea,
                CustomerPostalCode = order.CustomerPostalCode,
                CustomerReference = order.CustomerReference,
                CustomerReferenceLabel = order.CustomerReferenceLabel,
                CustomerSignature = order.CustomerSignature,
                CustomerSignatureDate = order.CustomerSignatureDate.ToString(RemoteCommon.OutputDateTimeFormat),
                CustomerSignatureName = order.CustomerSignatureName,
                CustomerStreetNo = order.CustomerStreetNo,
                DefaultVATRate = order.DefaultVATRate,
                DepartmentLabel = order.DepartmentLabel,
                DisplayOrderNumber = order.DisplayOrderNumber,
                FinishedNotSigned = order.FinishedNotSigned,
                FixedPrice = (int)System.Math.Round(order.FixedPrice),
                FreeOrder = order.FreeOrder,
                Grouping1Label = order.Grouping1Label,
                Grouping1Values = order.Grouping1Values,
                Grouping2Label = order.Grouping2Label,
                Grouping2Values = order.Grouping2Values,
                Grouping3Label = order.Grouping3Label,
                Grouping3Values = order.Grouping3Values,
                GroupingsLabel = order.GroupingsLabel,
                HideDescriptionDate = hideDescriptionDate,
                HidePrices = order.HidePrices,
                HoursMinutesInput = order.HoursMinutesInput,
                InstallationBackofficeID = "",
                InstallationID = 0,
                InstallationName = "",
                InternalOrder = order.InternalOrder,
                MainOrder = order.MainOrder,
                MainOrderLabel = order.MainOrderLabel,
                MainParticipant = order.MainParticipant,
                MainParticipantLabel = order.MainParticipantLabel,
                MainParticipantName = order.MainParticipantName,
                Message = order.Message,
                MileageUnit = order.MileageUnit,
                NewParticipants = order.NewParticipants,
                OfficialInChargeLabel = order.OfficialInChargeLabel,
                OrderDateTime = order.OrderDate,
                OtherParticipants = order.OtherParticipants,
                PersonInCharge = 0,
                PersonInChargeName = "",
                Phone1 = order.Phone1,
                Phone2 = order.Phone2,
                PriorityID = order.PriorityID,
                Quote = order.Quote,
                RequisitionLabel = order.RequisitionLabel,
                RouteSequence = order.RouteSequence,
                ShowParticipantNumber = showParticipantNumber,
                UseGrouping1 = order.UseGrouping1 == 1,
                UseGrouping2 = order.UseGrouping2 == 1,
                UseGrouping3 = order.UseGrouping3 == 1,
                UserSignature = order.UserSignature,
                UserSignatureDate = order.UserSignatureDate.ToString(RemoteCommon.OutputDateTimeFormat),
                VATNumber = order.VATNumber,
                WorkplaceAddress1 = order.WorkplaceAddress1,
                WorkplaceAddress2 = order.WorkplaceAddress2,
                WorkplaceAddress3 = order.WorkplaceAddress3,
                WorkplaceAddress4 = order.WorkplaceAddress4,
                WorkplaceAddressName = order.WorkplaceAddressName,
                WorkplaceCountry = order.WorkplaceCountry,
                WorkplacePostalArea = order.WorkplacePostalArea,
                WorkplacePostalCode = order.WorkplacePostalCode,
                WorkplaceStreetNo = order.WorkplaceStreetNo
            };

            return summary;
        }

        /// <summary>
        /// Copies each order hour into a report row, keeping list order. Hours, rates, mileage and
        /// travel-log fields pass through unchanged, with no totals computed. An empty list yields
        /// an empty result, and a null list makes the foreach throw. Syncstatus is not taken from
        /// the source and is set to an empty string.
        /// </summary>
        public static List<VReportHoursAndCosts> BuildHoursAndCostsValues(List<OrderHour> modelHours)
        {
            var hours = new List<VReportHoursAndCosts>();

            foreach (var orderHour in modelHours)
            {
                var hour = new VReportHoursAndCosts
                {
                    Info = orderHour.Info,
                    OrderNumber = orderHour.OrderNumber,
                    Hours = orderHour.Hours,
                    InstallationID = orderHour.InstallationID,
                    InstallationBackofficeID = orderHour.InstallationBackofficeID,
                    InstallationName = orderHour.InstallationName,
                    CustomerPrice = orderHour.CustomerPrice,
                    Date = orderHour.Date,
                    Description = orderHour.Description,
                    EmployeeID = orderHour.EmployeeID,
                    EmployeeName = orderHour.EmployeeName,
                    EndMileage = orderHour.EndMileage,
                    EndTime = orderHour.EndTime,
                    FromActiveTimer = orderHour.FromActiveTimer,
                    Grouping1 = orderHour.Grouping1,
                    Grouping2 = orderHour.Grouping2,
                    Grouping3 = orderHour.Grouping3,
                    InvoiceCostType = orderHour.InvoiceCostType,
                    Km = orderHour.Km,
                    Other = orderHour.Other,
                    Rate = orderHour.Rate,
                    RateRequired = orderHour.RateRequired,
                    SalarycodeID = orderHour.SalarycodeID,
                    StartMileage = orderHour.StartMileage,
                    StartTime = orderHour.StartTime,
                    Summarize = orderHour.Summarize,
                    Syncstatus = "",
                    TravelLogAddressFrom = orderHour.TravelLogAddressFrom,
                    TravelLogAddressTo = orderHour.TravelLogAddressTo,
                    TravelLogBadRoad = orderHour.TravelLogBadRoad,
                    TravelLogBadRoadKm = orderHour.TravelLogBadRoadKm,
                    TravelLogInfo = orderHour.TravelLogInfo,
                    TravelLogPassengerNamesKm = orderHour.TravelLogPassengerNamesKm,
                    TravelLogPassengers = orderHour.TravelLogPassengers,
                    TravelLogPurpose = orderHour.TravelLogPurpose,
                    TravelLogTrailer = orderHour.TravelLogTrailer,
                    TravelLogTrailerComment = orderHour.TravelLogTrailerComment,
                    TravelLogTrailerKm = orderHour.TravelLogTrailerKm,
                    Unit = orderHour.Unit
                };

                hours.Add(hour);
            }

            return hours;
        }

        /// <summary>
        /// Copies the seven contact fields of each model contact into a report contact, keeping
        /// list order.
        /// </summary>
        public static List<VReportOrderContact> BuildOrderContacts(List<OrderContact> modelContacts)
        {
            var contacts = new List<VReportOrderContact>();

            foreach (var modelContact in modelContacts)
            {
                var contact = new VReportOrderContact
                {
                    OrderContactComment = modelContact.OrderContactComment,
                    OrderContactEmail = modelContact.OrderContactEmail,
                    OrderContactMobile = modelContact.OrderContactMobile,
                    OrderContactName = modelContact.OrderContactName,
                    OrderContactOrderId = modelContact.OrderContactOrderId,
                    OrderContactRole = modelContact.OrderContactRole,
                    OrderContactTelephone = modelContact.OrderContactTelephone
                };
                contacts.Add(contact);
            }

            return contacts;
        }

        /// <summary>
        /// Copies each model installation into a report installation field by field, keeping list
        /// order.
        /// </summary>
        public static List<VReportInstallation> BuildInstallationsValues(
            List<OrderInstallation> modelInstallations)
        {
            var installations = new List<VReportInstallation>();
            foreach (var modelInstallation in modelInstallations)
            {
                var installation = new VReportInstallation
                {
                    OrderNumber = modelInstallation.OrderNumber,
                    InstallationID = modelInstallation.InstallationID,
                    InstallationBackofficeID = modelInstallation.InstallationBackofficeID,
                    InstallationName = modelInstallation.InstallationName,
                    Model = modelInstallation.Model,
                    SerialNumber = modelInstallation.SerialNumber,
                    Manufacturer = modelInstallation.Manufacturer,
                    Placed = modelInstallation.Placed,
                    Serves = modelInstallation.Serves
                };

                installations.Add(installation);
            }

            return installations;
        }

        /// <summary>
        /// Copies each material line into a report row. Purchased becomes a boolean that is true
        /// only when the source value is exactly 1, so 0 or 2 give false. Syncstatus is set to an
        /// empty string, and every other field is copied unchanged.
        /// </summary>
        public static List<VReportMaterial> BuildMaterialsValues(List<OrderMaterial> modelMaterials)
        {
            var materials = new List<VReportMaterial>();

            foreach (var modelMaterial in modelMaterials)
            {
                var material = new VReportMaterial()
                {
                    OrderNumber = modelMaterial.OrderNumber,
                    InstallationName = modelMaterial.InstallationName,
                    InstallationID = modelMaterial.InstallationID,
                    InstallationBackofficeID = modelMaterial.InstallationBackofficeID,
                    Unit = modelMaterial.Unit,
                    Grouping1 = modelMaterial.Grouping1,
                    Grouping2 = modelMaterial.Grouping2,
                    Grouping3 = modelMaterial.Grouping3,
                    EmployeeID = modelMaterial.EmployeeID,
                    EmployeeName = modelMaterial.EmployeeName,
                    CustomerPrice = modelMaterial.CustomerPrice,
                    Description = modelMaterial.Description,
                    Syncstatus = "",
                    InvoiceCostType = modelMaterial.InvoiceCostType,
                    Date = modelMaterial.Date,
                    AgreedPrice = modelMaterial.AgreedPrice,
                    Amount = modelMaterial.Amount,
                    CostPrice = modelMaterial.CostPrice,
                    Installed = modelMaterial.Installed,
                    ItemNo = modelMaterial.ItemNo,
                    ItemNo2 = modelMaterial.ItemNo2,
                    PlannedQuantity = modelMaterial.PlannedQuantity,
                    PriceIncludesVAT = modelMaterial.PriceIncludesVAT,
                    Purchased = modelMaterial.Purchased == 1,
                    Reference = modelMaterial.Reference,
                    SerialNumber = modelMaterial.SerialNumber,
                    StoreID = modelMaterial.StoreID,
                    StoreName = modelMaterial.StoreName,
                    SupplierID = modelMaterial.SupplierID,
                    SupplierName = modelMaterial.SupplierName,
                    VATRate = modelMaterial.VATRate
                };

                materials.Add(material);
            }

            return materials;
        }

        /// <summary>
        /// Copies each description into a report row. The source's Description field goes into
        /// Text, and QuoteId is set to 0 for every row.
        /// </summary>
        public static List<VReportDescription> BuildDescriptionValues(List<OrderDescription> modelDescriptions)
        {
            var descriptions = new List<VReportDescription>();

            foreach (var modelDescription in modelDescriptions)
            {
                var description = new VReportDescription
                {
                    OrderNumber = modelDescription.OrderNumber,
                    Grouping1 = modelDescription.Grouping1,
                    Grouping2 = modelDescription.Grouping2,
                    Grouping3 = modelDescription.Grouping3,
                    EmployeeID = modelDescription.EmployeeID,
                    EmployeeName = modelDescription.EmployeeName,
                    InvoiceCostType = modelDescription.InvoiceCostType,
                    DescriptionDate = modelDescription.DescriptionDate,
                    Internal = modelDescription.Internal,
                    QuoteId = 0,
                    Text = modelDescription.Description
                };

                descriptions.Add(description);
            }

            return descriptions;
        }

        /// <summary>
        /// Reads the order type from the model's order info without consulting any repository.
        /// </summary>
        public int GetOrderType()
        {
            return _model.Order.OrderType;
        }

        public VReportOrderSummary GetHeaderValues()
        {
            return BuildOrderSummary(_model.Order);
        }

        /// <summary>
        /// Each section getter hands one part of the model to the matching static builder, so every
        /// call builds new lists from the model as it is at that moment.
        /// </summary>
        public List<VReportHoursAndCosts> GetHoursAndCostsValues()
        {
            return BuildHoursAndCostsValues(_model.Hours);
        }

        public List<VReportMaterial> GetMaterialsValues()
        {
            return BuildMaterialsValues(_model.Materials);
        }

        public List<VReportDescription> GetDescriptionValues()
        {
            return BuildDescriptionValues(_model.Descriptions);
        }

        public List<VReportInstallation> GetOrderInstallationsValues()
        {
            // Keyed by the model's Report_OrderID, not by the HandymanNo in its order info.
            return _reportOrderSummaryRepository.GetOrderInstallationsValues(_model.Report_OrderID);
        }

        public List<VReportOrderContact> GetOrderContactsValues()
        {
            // Contacts are built from the model here, whereas the checklist provider reads them
            // from the repository.
            return BuildOrderContacts(_model.Contacts);
        }

        public MissingOrderReportValues GetMissingValues()
        {
            // Goes through the static builder so that the checklist provider produces the same
            // category texts from its own order info.
            return BuildMissingValues(_model.Order);
        }

        /// <summary>
        /// Copies the category texts as they are, with no category manager lookup. Category0 goes
        /// to DefaultCategory, Category1 to Extra1Category, Category999 to Extra2Category and
        /// Category10 to PriorityCategory. Unlike the local providers, a null text is passed on as
        /// null rather than replaced by an empty string.
        /// </summary>
        public static MissingOrderReportValues BuildMissingValues(OrderInfo order)
        {
            return new MissingOrderReportValues
            {
                DefaultCategory = order.Category0,
                Extra1Category = order.Category1,
                Extra2Category = order.Category999,
                PriorityCategory = order.Category10
            };
        }
    }
}
