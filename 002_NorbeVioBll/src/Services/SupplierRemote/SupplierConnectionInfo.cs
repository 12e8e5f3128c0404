/*
 * Holds the details of one supplier connection: server address, credentials, subfolder, the
 * formats for receiving delivery notes and sending orders, the package-receive flag, and whether
 * the channel is SOAP or FTP. Values are set once in the constructor and exposed read-only.
 */
using NorbeVio.Dal.Enums;

namespace NorbeVio.Bll.Services.SupplierRemote
{
    public class SupplierConnectionInfo
    {
        public SupplierConnectionInfo(
            string address,
            string userName,
            string password,
            string subfolder,
            PurchaseOrderFileFormat receiveNoteDataFormat,
            PurchaseOrderFileFormat sendOrderDataFormat,
            bool packageReceivePurchased,
            ChannelType channel)
        {
            Address = address;
            UserName = userName;
            Password = password;
            Subfolder = subfolder;
            ReceiveNoteDataFormat = receiveNoteDataFormat;
            SendOrderDataFormat = sendOrderDataFormat;
            PackageReceivePurchased = packageReceivePurchased;
            Channel = channel;
        }

        public PurchaseOrderFileFormat ReceiveNoteDataFormat { get; }
        public PurchaseOrderFileFormat SendOrderDataFormat { get; }
        public bool PackageReceivePurchased { get; }
        public string Address { get; }
        public string UserName { get; }
        public string Password { get; }
        public string Subfolder { get; }
        public ChannelType Channel { get; }

        /// <summary>
        /// The two transport kinds a connection can use.
        /// </summary>
        public enum ChannelType
        {
            Soap,
            Ftp
        }
    }
}
