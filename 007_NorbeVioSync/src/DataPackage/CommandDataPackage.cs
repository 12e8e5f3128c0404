using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using NorbeVio.Core.Helpers;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Sync.Enums;

namespace NorbeVio.Sync.DataPackage
{
    /// <summary>
    /// One logical command: a first packet that carries the headers, then any number of data-only
    /// trailing packets.
    /// </summary>
    public class CommandDataPackage
    {
        #region Properties

        private FirstDataPacket _firstPacket;
        private List<DataPacket> _trailingPackets;

        public FirstDataPacket FirstPacket
        {
            get { return _firstPacket; }
        }

        #endregion

        #region Constructors

        private CommandDataPackage() : this(new FirstDataPacket(), new List<DataPacket>()) { }

        private CommandDataPackage(FirstDataPacket firstDataPacket, List<DataPacket> trailingPackets)
        {
            _firstPacket = firstDataPacket;
            _trailingPackets = trailingPackets;
        }

        #endregion

        /// <summary>
        /// Byte counts include the headers, so the totals reported to the controller cover the full
        /// transfer size.
        /// </summary>
        public static CommandDataPackage Read(ISyncClientController scc, Socket socket)
        {
            var result = new CommandDataPackage();

            scc.IncrementBytesReceived(result._firstPacket.Read(socket));
            result._trailingPackets = new List<DataPacket>();

            //Check to see if this is is an multiple part data packet. If the full datastream is longer that the
            //package maximum size, the sender will have to split the streem into multiple datapackets, and this
            //code will read all of the packets and add them to the trailingpackets list
            if (result._firstPacket.SocketHeader.DataLength > result._firstPacket.DataWindowHeader.DataLength - result._firstPacket.SocketHeader.ConstantSize)
            {
                // Example: socket length 20000 with a first window of 8000 and a socket header of
                // 8 leaves 20000 - 7992 = 12008 bytes still to read.
                var remaining = result._firstPacket.SocketHeader.DataLength -
                               (result._firstPacket.DataWindowHeader.DataLength -
                                result._firstPacket.SocketHeader.ConstantSize);

                if(remaining > 0)
                {
                // Notify the client that data messages will follow.
                scc.NotificationMessage(SharedStrings.Sync_ReceivingData);
                 
                // Each trailing packet reduces the remaining count by its own size, so the loop
                // ends once the declared length is reached or passed.
                while (remaining > 0)
                {
                    var trailingPacket = new DataPacket();

                    scc.IncrementBytesReceived(trailingPacket.Read(socket));
                    result._trailingPackets.Add(trailingPacket);

                    remaining -= trailingPacket.Data.Length;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Payloads longer than one window are split: the first packet takes what fits after its
        /// three headers, and trailing packets take the rest, one window at a time.
        /// </summary>
        public static void Write(ISyncClientController scc, Socket socket, SyncCommands command, byte[] commandData, bool dataIsCompressed = false)
        {
            //Create the data packet.
            FirstDataPacket firstDatPacket = new FirstDataPacket();

            //Set the flag to indicate if the data is compressed or not.
            firstDatPacket.SocketHeader.Flags = (dataIsCompressed == true) ? (int)1 : (int)0;
            //Set the command.
            firstDatPacket.RapiHeader.Command = command;
            using (var dataMemStream = new MemoryStream(commandData))
            {
                using (var dataBinReader = new BinaryReader(dataMemStream))
                {
                    //Attach the data, work out how much data is left to put into the first data window.
                    int steelToUpload = firstDatPacket.AssignData(dataBinReader, commandData.Length);
                    //Write out the first data packets data.
                    scc.IncrementBytesSent(firstDatPacket.Write(socket));

                    // Work out how much data we need to write out now.
                    // Used to handle seperate trailing packages if required.
                    int count = commandData.Length - steelToUpload;

                    // Every trailing packet takes up to AvailableDataLength bytes and subtracts
                    // them from count, which never goes below zero.
                    while (count > 0)                                                  //Deal with othera data windows.
                    {
                        var trailingPacket = new DataPacket();
                        count -= trailingPacket.AssignData(dataBinReader, count);
                        scc.IncrementBytesSent(trailingPacket.Write(socket));
                    }
                }
            }
        }

        #region Private Methods

        /// <summary>
        /// Compressed payloads carry their own rapi header inside, so it is read again after
        /// decompression.
        /// </summary>
        public byte[] UncompressAndGetDataWithoutSocketAndRapiHeaders()
        {
            byte[] data = CollectData(this);

            if (_firstPacket.ShouldUnzip)
            {
                // Support unzipping streams, zipped both by the .Net framework and by the 3rd party library.
                try
                {
                    // The newer decompressor is tried first; any failure falls back to the older
                    // format.
                    data = ZipHelper.ZlibStreamDecompress(data);
                }
                catch (Exception)
                {
                    data = ZipHelperOld.DecompressData(data);
                }

                using (var compressedStream = new MemoryStream(data))
                {
                    using (var br = new BinaryReader(compressedStream))
                    {
                        _firstPacket.RapiHeader.Read(br);
                        // Returns only the bytes after the rapi header that sits inside the
                        // decompressed data.
                        return br.ReadBytes(data.Length - _firstPacket.RapiHeader.ConstantSize);
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Joins the first packet body and the trailing packets in the order they arrived.
        /// </summary>
        private static byte[] CollectData(CommandDataPackage dataPackage)
        {
            using (var ms = new MemoryStream(dataPackage._firstPacket.DataWithoutSocketAndRapiHeaders.Length +
                dataPackage._trailingPackets.Select(o => o.Data.Length).Sum()))
            {
                using (var bw = new BinaryWriter(ms))
                {
                    bw.Write(dataPackage._firstPacket.DataWithoutSocketAndRapiHeaders);

                    foreach (DataPacket DataPacket in dataPackage._trailingPackets)
                    {
                        bw.Write(DataPacket.Data);
                    }

                    bw.Flush();

                    return ms.ToArray();
                }
            }
        }

        #endregion
    }
}
