/*
 * Send-only user body: the user id, a relative pointer of 8 marking where the password starts,
 * then the encoded password. PrepareForWritingAndCalculateSize encodes the password, and ToBuffer
 * runs it before Write.
 */
using System;
using System.IO;

namespace NorbeVio.Sync.BufferObjects
{
    public class HandymanUser : BufferedObjectBase
    {
        private const int SizeofHandymanClient = 8;

        public int UserId { get; set; }
        public string Password { get; set; }

        private int _passwordBytesRelativePointer;
        private byte[] _passwordBytes;

        public HandymanUser() : this(0, string.Empty)
        {
        }

        public HandymanUser(int userId, string password)
        {
            UserId = userId;
            Password = password;
            _passwordBytesRelativePointer = SizeofHandymanClient;
            // Stays null until preparation, so calling Write first would pass null to
            // BinaryWriter.Write and throw.
            _passwordBytes = null;
        }

        public override int ConstantSize
        {
            get
            {
                return SizeofHandymanClient;
            }
        }

        public override int PrepareForWritingAndCalculateSize()
        {
            _passwordBytes = Helper.StringToByteArray(Password??string.Empty);
            _passwordBytesRelativePointer = 8;
            // A null Password is sent as empty. For example, 6 password bytes give a size of 14.
            return 8 + _passwordBytes.Length;
        }

        public override int Write(BinaryWriter bw)
        {
            bw.Write(UserId);
            bw.Write(_passwordBytesRelativePointer);
            bw.Write(_passwordBytes);
            return 8 + _passwordBytes.Length;
        }

        public override void Read(BinaryReader br)
        {
            throw new NotSupportedException();
        }
    }
}
