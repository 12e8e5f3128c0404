using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Services.SupplierRemote;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using System.Collections.Generic;
using System.Linq;

namespace NorbeVio.Bll.Managers
{
    /// <summary>
    /// Reads supplier connection settings for sending orders and receiving delivery notes, and for
    /// supplier queries.
    /// </summary>
    public class GrossistFtpManager : IGrossistFtpManager
    {
        /// <summary>
        /// Never assigned, so it keeps the default value of 0.
        /// </summary>
        private static readonly int SendToOfficeId;

        private readonly IGrossistFtpReceiveListViewRepository _grossistFtpReceiveListViewRepository;
        private readonly IGrossistWebServiceListViewRepository _grossistWebServiceListViewRepository;
        private readonly IGrossistFtpRepository _grossistFtpRepository;

        public GrossistFtpManager(IGrossistFtpReceiveListViewRepository grossistFtpReceiveListViewRepository, IGrossistFtpRepository grossistFtpRepository, IGrossistWebServiceListViewRepository grossistWebServiceListViewRepository)
        {
            _grossistFtpReceiveListViewRepository = grossistFtpReceiveListViewRepository;
            _grossistFtpRepository = grossistFtpRepository;
            _grossistWebServiceListViewRepository = grossistWebServiceListViewRepository;
        }

        public bool SuppliersForCommunicationExist()
        {
            return _grossistFtpReceiveListViewRepository.Any();
        }

        public List<SupplierItemModel> GetSuppliersForCommunication()
        {
            // Organisation number is passed only here; query connections below pass null for it.
            return _grossistFtpReceiveListViewRepository.Get().Select(grossistFtp => new SupplierItemModel(grossistFtp.FR_Grossist, null, grossistFtp.Navn, 0, grossistFtp.OrgNummer, 0)
            {
                ConnectionInfoId = grossistFtp.IDGrossistFTP
            }).ToList();
        }

        public List<SupplierItemModel> GetConnectionsForQuery()
        {
            return _grossistWebServiceListViewRepository.Get().Select(grossistFtp => new SupplierItemModel(grossistFtp.FR_Grossist, null, grossistFtp.Navn, 0, null, 0)
            {
                ConnectionInfoId = grossistFtp.IDGrossistFTP
            }).ToList();
        }

        public bool HasConnectionsForSupplierQuery()
        {
            return _grossistWebServiceListViewRepository.Count() > 0;
        }

        /// <summary>
        /// Fewer than two suppliers means there is no choice to offer.
        /// </summary>
        public bool HasMoreThanOneSupplierForCommunication()
        {
            return _grossistFtpReceiveListViewRepository.Count() > 1;
        }

        /// <summary>
        /// A non-empty VSServerIP selects the SOAP channel with the VS credentials and the
        /// status-check format; otherwise the FTP server, its credentials and the delivery-note
        /// directory are used. An unknown id leaves grossist null and fails on the first check.
        /// </summary>
        public SupplierConnectionInfo PrepareConnectionInfo(int supplierConnectionId)
        {
            var grossist = _grossistFtpRepository.FindById(supplierConnectionId);

            SupplierConnectionInfo connectionInfo;
            if (string.IsNullOrEmpty(grossist.VSServerIP))
            {
                connectionInfo = new SupplierConnectionInfo(grossist.ServerIP, grossist.BrukerID, grossist.Passord, grossist.KatalogPakkseddel,
                    grossist.ReceiveDeliveryNoteFormat, grossist.SendOrderFileFormatForFtp, grossist.PakkseddelMottaBestillt, SupplierConnectionInfo.ChannelType.Ftp);
            }
            else
            {
                connectionInfo = new SupplierConnectionInfo(grossist.VSServerIP, grossist.VSBrukerID, grossist.VSPassord, null,
                    grossist.ReceiveDeliveryNoteFormat, grossist.CheckSupplierStatusFormat, grossist.PakkseddelMottaBestillt, SupplierConnectionInfo.ChannelType.Soap);
            }
            return connectionInfo;
        }

        public IEnumerable<WholesalerConnectionModel> GetAll()
        {
            var connections = _grossistFtpRepository.Get();
            // Deferred query: the mapping runs each time the result is enumerated.
            return connections.Select(x => new WholesalerConnectionModel(x));
        }

        public WholesalerConnectionModel GetById(int wholesalerConnectionId)
        {
            // Id 0, the send-to-office value, has no stored connection, so null is returned
            // without a lookup.
            if (wholesalerConnectionId == SendToOfficeId)
            {
                return null;
            }

            var connection = _grossistFtpRepository.FindById(wholesalerConnectionId);
            return connection != null ? new WholesalerConnectionModel(connection) : null;
        }
    }
}
