/*
 * Builds supplier communication clients from a stored supplier connection record looked up by id.
 * Status-check clients are chosen by the record's CheckSupplierStatusFormat, and their endpoint
 * URL is assembled from its VS server, command and credentials. Purchase-order and delivery-note
 * clients go over SOAP only for AhlsellWEB; otherwise they go over FTP with a format-specific
 * formatter and file path provider. Both channels receive the same two request info objects: one
 * copied from the connection record and its supplier, one gathered from the settings, machine
 * owner and current culture. Unsupported formats surface as SupplierClientException with
 * ConfigurationError.
 */
using System;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Services.SupplierRemote.Format;
using NorbeVio.Bll.Services.SupplierRemote.Ftp;
using NorbeVio.Bll.Services.SupplierRemote.Rest;
using NorbeVio.Bll.Services.SupplierRemote.Soap;
using NorbeVio.Bll.Services.SupplierRemote.Soap.BrodreneDahlWEB2;
using NorbeVio.Bll.Services.SupplierRemote.Soap.FennorixWEB;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Dal.Interfaces;
using System.Globalization;
using System.Net;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Services.SupplierRemote
{
    public class SupplierClientFactory
    {
        /// <summary>
        /// Injected dependencies. The repositories resolve connection and supplier records, and
        /// _settingsManager supplies the machine owner and settings. The employee, terminology and
        /// shared-preference services are only handed on to the FTP client, so changes to that
        /// client's constructor affect this list.
        /// </summary>
        private readonly IGrossistFtpRepository _grossistFtpRepository;
        private readonly IGrossistRepository _grossistRepository;
        private readonly ISettingsManager _settingsManager;
        private readonly ITerminologyManager _terminologyManager;
        private readonly IEmployeeManager _employeeManager;
        private readonly ISharedPreferences _sharedPreferences;

        public SupplierClientFactory(
            IGrossistFtpRepository grossistFtpRepository,
            IGrossistRepository grossistRepository,
            ISettingsManager settingsManager,
            ITerminologyManager terminologyManager,
            IEmployeeManager employeeManager,
            ISharedPreferences sharedPreferences)
        {
            _grossistFtpRepository = grossistFtpRepository;
            _grossistRepository = grossistRepository;
            _settingsManager = settingsManager;
            _terminologyManager = terminologyManager;
            _employeeManager = employeeManager;
            _sharedPreferences = sharedPreferences;
        }


        /// <summary>
        /// Returns a client for the supplier status check. The URL is built before the switch, so a
        /// format with no URL rule throws from BuildCheckSupplierUrl. Formats grouped in one case
        /// share a client type, and AhlsellWEB and BerggardAmundsenWEB get a NotImplementedClient.
        /// </summary>
        public ISupplierQueryClient CreateForCheckSupplierStatus(int supplierConnectionId)
        {
            var grossistFtp = _grossistFtpRepository.FindById(supplierConnectionId);

            var url = BuildCheckSupplierUrl(grossistFtp);

            switch (grossistFtp.CheckSupplierStatusFormat)
            {
                case Dal.Enums.PurchaseOrderFileFormat.SolarWEB:
                case Dal.Enums.PurchaseOrderFileFormat.OnninenNoWEB:
                case Dal.Enums.PurchaseOrderFileFormat.OnninenSeWEB:
                case Dal.Enums.PurchaseOrderFileFormat.Handyman:
                    return new SupplierQueryRestClient(url);

                case Dal.Enums.PurchaseOrderFileFormat.FennorixWEB:
                    // The SOAP clients also receive the VS credentials as separate arguments.
                    // BrodreneDahl additionally takes VSKundeNr, a different field from the
                    // Kundenr placed in the Solar URL.
                    return new FennorixClient(
                        url,
                        grossistFtp.VSBrukerID,
                        grossistFtp.VSPassord);

                case Dal.Enums.PurchaseOrderFileFormat.BrodreneDahlWEB:
                    return new BrodreneDahlClient(
                        url, 
                        grossistFtp.VSBrukerID, 
                        grossistFtp.VSPassord, 
                        grossistFtp.VSKundeNr);

                case Dal.Enums.PurchaseOrderFileFormat.AhlsellWEB:
                case Dal.Enums.PurchaseOrderFileFormat.BerggardAmundsenWEB:
                    return new NotImplementedClient();

                default:
                    throw new SupplierClientException(
                        SupplierClientException.ExceptionReason.ConfigurationError, 
                        $"'{grossistFtp.CheckSupplierStatusFormat}' data format can't be used for 'checking supplier status API'");
            }
        }


        /// <summary>
        /// Composes the endpoint from VSServerIP followed directly by VSKommando, so any separator
        /// between host and path must be stored in one of those fields. Credentials and customer
        /// number are URL-encoded so characters such as &amp; or = cannot break the query string;
        /// for example, a password a&amp;b becomes a%26b.
        /// </summary>
        private static string BuildCheckSupplierUrl(Dal.Models.GrossistFTP grossistFtp)
        {
            var u = WebUtility.UrlEncode(grossistFtp.VSBrukerID);
            var p = WebUtility.UrlEncode(grossistFtp.VSPassord);
            var c = WebUtility.UrlEncode(grossistFtp.Kundenr);
            var serverUrl = grossistFtp.VSServerIP + grossistFtp.VSKommando;

            switch (grossistFtp.CheckSupplierStatusFormat)
            {
                case Dal.Enums.PurchaseOrderFileFormat.SolarWEB:
                    // Solar adds the customer number parameter c. The Onninen and Handyman variant
                    // below is the same query without it.
                    return "http://" + serverUrl + "?u=" + u + "&p=" + p + "&qn=as&c=" + c;

                case Dal.Enums.PurchaseOrderFileFormat.OnninenNoWEB:
                case Dal.Enums.PurchaseOrderFileFormat.OnninenSeWEB:
                case Dal.Enums.PurchaseOrderFileFormat.Handyman:
                    return "http://" + serverUrl + "?u=" + u + "&p=" + p + "&qn=as";

                case Dal.Enums.PurchaseOrderFileFormat.FennorixWEB:
                    return "https://" + serverUrl + "/WebService_HandymanWS.asmx";

                case Dal.Enums.PurchaseOrderFileFormat.BrodreneDahlWEB:
                    return "https://" + serverUrl + "/OrderService.asmx";

                case Dal.Enums.PurchaseOrderFileFormat.AhlsellWEB:
                case Dal.Enums.PurchaseOrderFileFormat.BerggardAmundsenWEB:
                    return "https://" + serverUrl + "?op=GetStock";

                default:
                    throw new SupplierClientException(
                        SupplierClientException.ExceptionReason.ConfigurationError,
                        $"'{grossistFtp.CheckSupplierStatusFormat}' data format can't be used for 'checking supplier status API'");
            }
        }


        /// <summary>
        /// Only AhlsellWEB as the send-order format selects SOAP. Every other value goes to
        /// CreateForFtp, which throws ConfigurationError for formats outside its FTP list. The
        /// supplier record is read through the connection's FR_Grossist key before the channel is
        /// chosen, because both channels copy it into the request info.
        /// </summary>
        public IPurchaseOrderClient CreateForPurchaseOrder(int supplierConnectionId)
        {
            var grossistFtp = _grossistFtpRepository.FindById(supplierConnectionId);
            var grossist = _grossistRepository.FindById(grossistFtp.FR_Grossist);

            IPurchaseOrderClient purchaseOrderClient;

            if (grossistFtp.SendOrderFileFormatForFtp != Dal.Enums.PurchaseOrderFileFormat.AhlsellWEB)
            {
                // The machine owner's backoffice id is passed to the FTP client; the SOAP path
                // does not take it here.
                var employee = _settingsManager.GetMachineOwner();
                purchaseOrderClient = CreateForFtp(
                    employee.BackofficeId,
                    grossistFtp,
                    grossist,
                    grossistFtp.SendOrderFileFormatForFtp);

            }
            else
            {
                purchaseOrderClient = CreateForSoap(
                    grossistFtp, 
                    grossist);
            }

            return purchaseOrderClient;
        }


        /// <summary>
        /// Mirrors CreateForPurchaseOrder but keys the channel on ReceiveDeliveryNoteFormat, so one
        /// connection can send orders by FTP and fetch delivery notes by SOAP, or the reverse. The
        /// same FTP and SOAP client classes are returned, so each serves as both a purchase-order
        /// and a delivery-note client.
        /// </summary>
        public IDeliveryNotesClient CreateForDeliveryNotes(int supplierConnectionId)
        {
            var grossistFtp = _grossistFtpRepository.FindById(supplierConnectionId);
            var grossist = _grossistRepository.FindById(grossistFtp.FR_Grossist);

            IDeliveryNotesClient deliveryNotesClient;

            if (grossistFtp.ReceiveDeliveryNoteFormat != Dal.Enums.PurchaseOrderFileFormat.AhlsellWEB)
            {
                var employee = _settingsManager.GetMachineOwner();
                deliveryNotesClient = CreateForFtp(
                    employee.BackofficeId,
                    grossistFtp,
                    grossist,
                    grossistFtp.ReceiveDeliveryNoteFormat);
            }
            else
            {
                deliveryNotesClient = CreateForSoap(
                    grossistFtp,
                    grossist);
            }

            return deliveryNotesClient;
        }


        /// <summary>
        /// Pairs a data formatter with an FTP file path provider in one switch keyed on the
        /// requested format. Every path provider is rooted at the order folder (Katalog), while the
        /// delivery-note folder and file prefix go to the client directly. For example,
        /// EfoNelfo40Xml yields SupplierEfoNelfo40XmlFormater, given the PakkseddelMottaBestillt
        /// flag, with EfoNelfo40XmlFtpFilePathProvider. A web format such as SolarWEB reaches the
        /// default and throws.
        /// </summary>
        private PurchaseOrderFtpClient CreateForFtp(
            string employeeBackofficeId,
            Dal.Models.GrossistFTP grossistFtp,
            Dal.Models.Grossist grossist,
            Dal.Enums.PurchaseOrderFileFormat dataFormat)
        {
            // FTP access uses the plain fields ServerIP, BrukerID and Passord, not the VS fields
            // used for the web-service endpoints.
            var ftpServerIP = grossistFtp.ServerIP;
            var ftpUserId = grossistFtp.BrukerID;
            var ftpPassword = grossistFtp.Passord;
            var deliveryNoteFolder = grossistFtp.KatalogPakkseddel;
            var orderCatalog = grossistFtp.Katalog;
            var packageReceivePurchased = grossistFtp.PakkseddelMottaBestillt;
            var subFilePrefix = grossistFtp.Filprefiks;
            ISupplierDataFormater dataFormater;
            FtpFilePathProvider ftpFilePathProvider;
            switch (dataFormat)
            {
                case Dal.Enums.PurchaseOrderFileFormat.EfoNelfo11:
                    dataFormater = new SupplierEfoNelfo11Formater();
                    ftpFilePathProvider = new GeneralFtpFilePathProvider(orderCatalog);
                    break;

                case Dal.Enums.PurchaseOrderFileFormat.EfoNelfo30:
                    dataFormater = new SupplierEfoNelfo30Formater();
                    ftpFilePathProvider = new GeneralFtpFilePathProvider(orderCatalog);
                    break;
                    
                case Dal.Enums.PurchaseOrderFileFormat.EfoNelfo40:
                    dataFormater = new SupplierEfoNelfo40Formater();
                    ftpFilePathProvider = new EfoNelfo40FtpFilePathProvider(orderCatalog);
                    break;

                case Dal.Enums.PurchaseOrderFileFormat.EfoNelfo40Xml:
                    dataFormater = new SupplierEfoNelfo40XmlFormater(packageReceivePurchased);
                    ftpFilePathProvider = new EfoNelfo40XmlFtpFilePathProvider(orderCatalog);
                    break;
                    
                case Dal.Enums.PurchaseOrderFileFormat.EDIFACT:
                    dataFormater = new SupplierEdifactFormater();
                    ftpFilePathProvider = new GeneralFtpFilePathProvider(orderCatalog);
                    break;

                case Dal.Enums.PurchaseOrderFileFormat.VvsXml:
                    dataFormater = new SupplierVssXmlFormater();
                    ftpFilePathProvider = new VvsXmlFtpFilePathProviderImpl(orderCatalog);
                    break;

                case Dal.Enums.PurchaseOrderFileFormat.OtraLink:
                    dataFormater = new OtraLinkSupplierDataFormater();
                    ftpFilePathProvider = new OtraLinkFtpFilePathProviderImpl(orderCatalog);
                    break;

                default:
                    throw new SupplierClientException(
                        SupplierClientException.ExceptionReason.ConfigurationError, 
                        $"'{dataFormat}' data format is not supported by Ftp channel.");
            }

            // The info objects are built only after the format is accepted, so an unsupported
            // format fails before any settings are read.
            var grossistFtpInfo = GetGrossistFtpInfo(grossistFtp, grossist);

            var instillingerInfo = GetInstillingerInfo();

            return new PurchaseOrderFtpClient(
                dataFormater,
                ftpFilePathProvider,
                ftpServerIP,
                ftpUserId,
                ftpPassword,
                deliveryNoteFolder,
                subFilePrefix,
                employeeBackofficeId, 
                _settingsManager, 
                _employeeManager,
                _terminologyManager,
                grossistFtpInfo, 
                instillingerInfo,
                _sharedPreferences);
        }


        private PurchaseOrderSoapClient CreateForSoap(
            Dal.Models.GrossistFTP grossistFtp,
            Dal.Models.Grossist grossist)
        {
            try
            {
                var grossistFtpInfo = GetGrossistFtpInfo(grossistFtp, grossist);

                var instillingerInfo = GetInstillingerInfo();

                return new PurchaseOrderSoapClient(
                    "http://" + grossistFtp.VSServerIP + grossistFtp.VSKommando,
                    grossistFtpInfo,
                    instillingerInfo);
            }
            catch (Exception e)
            {
                throw new SupplierClientException(
                    SupplierClientException.ExceptionReason.ConfigurationError, 
                    e.Message, e);
            }
        }


        /// <summary>
        /// Collects the sender-side details for a request from the global settings, the machine
        /// owner, the local settings and the current culture.
        /// </summary>
        private PurchaseOrderRequest.InstillingerInfo GetInstillingerInfo()
        {
            var settings = _settingsManager.GetSettings();
            var machineOwner = _settingsManager.GetMachineOwner();
            var settingsLocal = _settingsManager.GetSettingsLocal();
            string twoLetterISORegionName;
            // RegionInfo cannot be created from the neutral culture name "en", so that name is
            // mapped to GB by hand. A specific name such as nb-NO gives NO through RegionInfo.
            if (CultureInfo.CurrentCulture.Name == "en")
            {
                twoLetterISORegionName = "GB";
            }
            else
            {
                twoLetterISORegionName = new RegionInfo(CultureInfo.CurrentCulture.Name).TwoLetterISORegionName;
            }

            // LanguageCode carries the full culture name and LanguageCode2 the two-letter region
            // code. The employee name comes from TextFormatters.EmployeeFormatting, given the
            // backoffice id, the name and the VisAnsNr local setting.
            return new PurchaseOrderRequest.InstillingerInfo
            {
                FirmaNavn = settings.FirmaNavn,
                OrgNummer = settings.OrgNummer,
                InstallasjonsGUID = settings.InstallasjonsGUID,
                AvdAdresse1 = settings.AvdAdresse1,
                AvdGateNummer = settings.AvdGateNummer,
                AvdAdresse2 = settings.AvdAdresse2,
                AvdPostnr = settings.AvdPostnr,
                AvdPoststed = settings.AvdPoststed,
                AnsattGUID = settings.AnsattGUID,
                AnsattAvdNavn = machineOwner.DepartmentName,
                AnsattEmail = machineOwner.EmailAddress,
                LanguageCode = CultureInfo.CurrentCulture.Name,
                LanguageCode2 = twoLetterISORegionName,
                AnsattNavn = TextFormatters.EmployeeFormatting(
                    machineOwner.BackofficeId, 
                    machineOwner.Name, 
                    settingsLocal.VisAnsNr,
                    null),
                AnsattTlf = machineOwner.TelephoneNumber
            };
        }


        /// <summary>
        /// Copies the connection record, including both the FTP and VS credentials, plus the
        /// supplier's identity fields into the request DTO. It dereferences both inputs, so neither
        /// may be null.
        /// </summary>
        private static PurchaseOrderRequest.GrossistFtpInfo GetGrossistFtpInfo(
            Dal.Models.GrossistFTP grossistFtp,
            Dal.Models.Grossist grossist)
        {
            return new PurchaseOrderRequest.GrossistFtpInfo
            {
                Navn = grossistFtp.Navn,
                KundeNr = grossistFtp.Kundenr,
                BrukerID = grossistFtp.BrukerID,
                BestillingVisBudbil = grossistFtp.BestillingVisBudbil,
                VSServerIP = grossistFtp.VSServerIP,
                ServerIP = grossistFtp.ServerIP,
                VSKundeNr = grossistFtp.VSKundeNr,
                VSPassord = grossistFtp.VSPassord,
                PakkseddelTillatt = grossistFtp.PakkseddelTillatt,
                KundeRefInnhold = grossistFtp.KundeRefInnhold,
                FR_Filformat_Pakkseddel = grossistFtp.FR_Filformat_Pakkseddel,
                FR_Filformat = grossistFtp.FR_Filformat,
                FR_Filformat_VS = grossistFtp.FR_Filformat_VS,
                VSBrukerID = grossistFtp.VSBrukerID,
                Passord = grossistFtp.Passord,
                KatalogPakkseddel = grossistFtp.KatalogPakkseddel,
                PakkseddelMottaBestillt = grossistFtp.PakkseddelMottaBestillt,
                VSKommando = grossistFtp.VSKommando,
                Katalog = grossistFtp.Katalog,
                KundeNrTilProsjekt = grossistFtp.KundeNrTilProsjekt,
                Filprefiks = grossistFtp.Filprefiks,
                IdGrossistFTP = grossistFtp.IDGrossistFTP,
                Grossist = new PurchaseOrderRequest.GrossistInfo
                {
                    ID_Grossist = grossist.ID_Grossist,
                    VareNrType = grossist.VareNrType,
                    Navn = grossist.Navn,
                    IdBaksystem = grossist.IdBaksystem,
                    Kategori = grossist.Kategori,
                    OrgNummer = grossist.OrgNummer,
                    ePostAdresse = grossist.ePostAdresse
                }
            };
        }
    }
}
