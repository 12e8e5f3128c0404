/*
 * Builds a send-only error body: an 8-byte DWError data window header, then the error code,
 * command and the value 12 as Int32, then the encoded message. PrepareForWritingAndCalculateSize
 * encodes the message and sets the header's data length, so it must run before Write. Read throws.
 */
using System;
using System.IO;
using NorbeVio.Sync.Enums;

namespace NorbeVio.Sync.BufferObjects
{
    public class ErrorMessage : BufferedObjectBase
    {
        public const int SizeofErrorMessage = 12;

        public DataWindowHeader Dwh { get; private set; }
        public int ErrorCode { get; set; }
        public SyncCommands Command { get; set; }
        public string Message { get; set; }

        private byte[] _messageBytes;

        public ErrorMessage() : this(string.Empty)
        {
        }

        /// <summary>
        /// The shorter constructors pass 30000 as the error code, and CeNothing when no command is
        /// given.
        /// </summary>
        public ErrorMessage(string msg) : this(30000, SyncCommands.CeNothing, msg)
        {
        }

        public ErrorMessage(SyncCommands command, string msg) : this(30000, command, msg)
        {
        }

        public ErrorMessage(int errorCode, SyncCommands command, string msg)
        {
            Dwh = new DataWindowHeader(0, DataWindowType.DWError);
            ErrorCode = errorCode;
            Command = command;
            Message = msg;
        }

        public override int ConstantSize
        {
            get { return 0; }
        }

        public override int PrepareForWritingAndCalculateSize()
        {
            _messageBytes = Helper.StringToByteArray(Message);
            // The header's length covers the 12-byte fixed part plus the message. For example, 20
            // message bytes give DataLength 32 and a total of 40.
            Dwh.DataLength = SizeofErrorMessage + _messageBytes.Length;
            return Dwh.ConstantSize + SizeofErrorMessage + _messageBytes.Length;
        }

        public override int Write(BinaryWriter bw)
        {
            Dwh.Write(bw);
            // ErrorCode is written as set, so a value set through the constructor reaches
            // the wire.
            bw.Write(ErrorCode);
            bw.Write((int)Command);
            // The fixed-part size 12 is also where the message bytes begin after the header.
            bw.Write(SizeofErrorMessage);
            bw.Write(_messageBytes);
            return Dwh.ConstantSize + SizeofErrorMessage + _messageBytes.Length;
        }

        public override void Read(BinaryReader br)
        {
            throw new NotSupportedException();
        }
    }
}
