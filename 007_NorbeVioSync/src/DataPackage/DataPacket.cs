/*
 * One window of the sync wire format: a DataWindowHeader followed by a payload, at most PacketSize
 * bytes in total. Read takes a header and then its payload from the socket. It throws on a missing
 * header, on an error window, or on a length that cannot fit. Write sends the header and then the
 * payload. AssignData fills the payload from a reader. All three report byte counts, which
 * CommandDataPackage adds to its sent and received counters. FirstDataPacket overrides them to
 * carry its extra socket and rapi headers.
 */
using System;
using System.IO;
using System.Net.Sockets;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Sync.BufferObjects;
using NorbeVio.Sync.Enums;

namespace NorbeVio.Sync.DataPackage
{
    public class DataPacket   //For the second package and over
    {
        /// <summary>
        /// Total window size including the header; both AvailableDataLength and the length check in
        /// Read are derived from it.
        /// </summary>
        public const int PacketSize = 8000;

        #region Properties

        protected DataWindowHeader _dataWindowHeader;
        protected byte[] _data;

        /// <summary>
        /// Default window is a data-type header with length 0 and no payload; Data stays null until
        /// Read or AssignData sets it.
        /// </summary>
        public DataPacket() : this(new DataWindowHeader(0, DataWindowType.eDWData), null) { }

        public DataPacket(DataWindowHeader dataWindowHeader, byte[] data)
        {
            _dataWindowHeader = dataWindowHeader;
            _data = data;
        }

        public DataWindowHeader DataWindowHeader
        {
            get { return _dataWindowHeader; }
        }

        /// <summary>
        /// Payload capacity is PacketSize minus the header's ConstantSize. It is virtual so the
        /// first packet can also subtract its socket and rapi headers.
        /// </summary>
        public virtual int AvailableDataLength
        {
            get { return PacketSize - _dataWindowHeader.ConstantSize; }
        }

        public byte[] Data
        {
            get { return _data; }
            set { _data = value; }
        }

        #endregion

        #region PublicMethods

        public virtual int Read(Socket socket)
        {
            _dataWindowHeader = (DataWindowHeader)BufferedObjectBase.ReadBufferedObjectOfConstantSize<DataWindowHeader>(socket);

            if (_dataWindowHeader == null)
            {
                throw new Exception(SharedStrings.Sync_ConnectionFailed);
            }
            // An error-type window ends the read with the server-error message before any payload
            // is read.
            if(_dataWindowHeader.DataWindowType == DataWindowType.DWError)
            {
                throw new Exception(SharedStrings.Sync_ServerError);
            }

            int actualDataLength = _dataWindowHeader.DataLength;
            // The payload must be between 0 and the same capacity as AvailableDataLength, and is
            // checked before allocating, so a bad header cannot request an oversized buffer.
            if (actualDataLength < 0 || actualDataLength > PacketSize - _dataWindowHeader.ConstantSize)
            {
                throw new Exception(SharedStrings.Sync_ServerError);
            }
            _data = new byte[actualDataLength];
            SyncCommunication.IncommingDataRead(socket, _data);

            // The count includes the header, so the counters reflect bytes on the wire, not just
            // payload.
            return _dataWindowHeader.ConstantSize + actualDataLength;
        }

        public virtual int Write(Socket socket)     //Write the data form this data packet
        {

            socket.Send(_dataWindowHeader.ToBuffer());//First send the data window header
            socket.Send(_data);                         //Send the data
            return _dataWindowHeader.ConstantSize + _data.Length;
        }

        public virtual int AssignData(BinaryReader br, int steelToWrite)        //Assign the data from "remaningData"
        {
            // Takes the smaller of capacity and what is left. If the capacity were 7990 and 10000
            // bytes remained, 7990 are taken and the caller subtracts that, leaving 2010 for the
            // next window.
            int toWrite = (AvailableDataLength <= steelToWrite) ? AvailableDataLength : steelToWrite;

            _data = br.ReadBytes(toWrite);
            _dataWindowHeader.DataLength = toWrite ;

            return toWrite;
        }
        #endregion
    }
}
