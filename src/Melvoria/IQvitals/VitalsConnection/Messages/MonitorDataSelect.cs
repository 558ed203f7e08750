/*
 * Builds a two-byte frame selecting a stored record: byte 0 is the command code and byte 1 the
 * record number. The byte cast wraps values above 255, so 257 becomes 1.
 */
using System;

namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class MonitorDataSelect : VitalsMessage
    {
        public override string Name { get { return "Monitor Data Select"; } }
        public Int32 DataRecord
        {
            get { return _Msg[1]; }
            set { _Msg[1] = (byte)value; }
        }
        public MonitorDataSelect(byte[] msg) : base(msg)
        {
        }
        public MonitorDataSelect(Int32 RecordPosition = 0) : base(new byte[2])
        {
            _Msg[0] = 0x79;
            _Msg[1] = (byte)RecordPosition;
        }
    }
}
