using System;
using System.IO;
using System.Net.Sockets;
using NorbeVio.Sync.BufferObjects;
using NorbeVio.Sync.Enums;
using NorbeVio.Core.Helpers;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Sync.DataPackage
{
    /// <summary>
    /// The first window carries the socket and rapi headers in front of its data.
    /// </summary>
    public class FirstDataPacket : DataPacket    //For the first data package
    {
        #region Properties

        SocketHeader _socketHeader;
        RapiHeader _rapiHeader;
        byte[] _dataWithoutSocketAndRapiHeaders;

        public FirstDataPacket() : this(new SocketHeader(0, 0), new RapiHeader(0, SyncCommands.CeNothing), null) { }

        public FirstDataPacket(SocketHeader socketHeader, RapiHeader rapiHeader, byte[] data)
        {
            _socketHeader = socketHeader;
            _rapiHeader = rapiHeader;
            _dataWithoutSocketAndRapiHeaders = data;
        }

        public SocketHeader SocketHeader
        {
            get { return _socketHeader; }
            set { _socketHeader = value; }
        }

        public RapiHeader RapiHeader
        {
            get { return _rapiHeader; }
            set { _rapiHeader = value; }
        }

        public byte[] DataWithoutSocketAndRapiHeaders
        {
            get { return _dataWithoutSocketAndRapiHeaders; }
            set { _dataWithoutSocketAndRapiHeaders = value; }
        }

        public bool ShouldUnzip { get; set; }

        #endregion

        #region PublicMethods

        public override int Read(Socket socket)
        {
            // The base read leaves the socket header, rapi header and data together in _data; they
            // are split apart here.
            int result = base.Read(socket);

            // Although the socket header have already been read, it is only actually read from memory here.
            using (var ms = new MemoryStream(_data))
            {
                using (var compressedBinaryReader = new BinaryReader(ms))
                {
                    _socketHeader = new SocketHeader();
                    _socketHeader.Read(compressedBinaryReader);

                    // Bit 0 of the flags marks a compressed body; when it is set, the rapi header
                    // sits inside the compressed data, not here.
                    ShouldUnzip = (SocketHeader.Flags & 0x01) != 0x00;

                    //Work out the real length of the data portion of memory.
                    int realLength = _dataWindowHeader.DataLength - _socketHeader.ConstantSize;

                    if (ShouldUnzip)
                    {
                        //From here to the end of data, all compressed .
                        compressedBinaryReader.ReadInt32();                                     //Uncompressed data stream size.
                        realLength -= sizeof(int);
                    }
                    else
                    {
                        _rapiHeader = new RapiHeader();
                        _rapiHeader.Read(compressedBinaryReader);
                        realLength -= _rapiHeader.ConstantSize;
                    }

                    //At here we'd read the rapi header as well as know how long the data is.
                    if (realLength < 0 || realLength > _data.Length - (int)ms.Position)
                    {
                        throw new Exception(SharedStrings.Sync_ServerError);
                    }
                    _dataWithoutSocketAndRapiHeaders = new byte[realLength];
                    Array.Copy(_data, (int)ms.Position, _dataWithoutSocketAndRapiHeaders, 0, realLength);
                }
            }

            return result;
        }

        public override int Write(Socket socket)     //Write the data form this data packet
        {
            socket.Send(_dataWindowHeader.ToBuffer());                            //First send the Data Window Header
            socket.Send(_socketHeader.ToBuffer());                          //Send the SocketHeader
            socket.Send(_rapiHeader.ToBuffer());                            //Send the RaPIHeader
            socket.Send(_dataWithoutSocketAndRapiHeaders);                  //Send the first block of data
            return _dataWindowHeader.ConstantSize + _socketHeader.ConstantSize + _rapiHeader.ConstantSize +
                _dataWithoutSocketAndRapiHeaders.Length;
        }

        public override int AssignData(BinaryReader br, int steelToWrite)     //Assign the data from "remaningData"
        {                                                                 //Return has date to write
            int toWrite = (AvailableDataLength <= steelToWrite) ? AvailableDataLength : steelToWrite;
            _dataWithoutSocketAndRapiHeaders = br.ReadBytes(toWrite);

            // The window length counts this packet's data plus both headers.
            _dataWindowHeader.DataLength = toWrite + _socketHeader.ConstantSize + _rapiHeader.ConstantSize;
            // The socket and rapi lengths describe the whole payload across all packets, not just
            // this window.
            _socketHeader.DataLength = steelToWrite + _rapiHeader.ConstantSize;
            _rapiHeader.Length = steelToWrite;

            return toWrite;
        }

        public override int AvailableDataLength
        {
            // Less room than a trailing packet because all three headers share the same 8000
            // bytes.
            get { return PacketSize - _dataWindowHeader.ConstantSize - _socketHeader.ConstantSize - _rapiHeader.ConstantSize; }
        }

        #endregion
    }
}
