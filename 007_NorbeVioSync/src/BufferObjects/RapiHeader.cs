/*
 * Eight-byte command header made of a length Int32 followed by the SyncCommands value as Int32.
 * Its fixed size lets it be read with the constant-size socket read.
 */
using System.IO;
using NorbeVio.Sync.Enums;

namespace NorbeVio.Sync.BufferObjects
{
    public class RapiHeader : BufferedObjectBase
    {
        public const int SizeofRapiheader = 8;

        public int Length { get; set; }
        public SyncCommands Command { get; set; }

        /// <summary>
        /// The parameterless constructor sets length 0 and CeNothing, which Read then overwrites.
        /// </summary>
        public RapiHeader() : this(0, SyncCommands.CeNothing)
        {
        }

        public RapiHeader(int length, SyncCommands command)
        {
            Length = length;
            Command = command;
        }

        public override int ConstantSize
        {
            get
            {
                return SizeofRapiheader;
            }
        }

        public override int PrepareForWritingAndCalculateSize()
        {
            return SizeofRapiheader;
        }

        public override int Write(BinaryWriter bw)
        {
            bw.Write(Length);
            bw.Write((int) Command);
            return SizeofRapiheader;
        }

        public override void Read(BinaryReader br)
        {
            Length = br.ReadInt32();
            // The command is cast from the raw Int32, so a value with no named SyncCommands member
            // is kept as it is.
            Command = (SyncCommands) br.ReadInt32();
        }
    }
}
