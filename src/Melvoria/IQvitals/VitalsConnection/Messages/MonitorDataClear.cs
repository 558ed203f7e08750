/*
 * Builds a two-byte clear frame with the command code in byte 0 and the record number in byte 1.
 * The record number is cast to a byte, so values above 255 wrap.
 */
using System;

namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class MonitorDataClear : VitalsMessage
    {
        public override string Name { get { return "Monitor Data Clear"; } }
        public Int32 DataRecord
        {
            get { return _Msg[1]; }
            set { _Msg[1] = (byte)value; }
        }
        public MonitorDataClear(byte[] msg) : base(msg)
        {
        }
        public MonitorDataClear(Int32 RecordPosition = 0) : base(new byte[2])
        {
            _Msg[0] = 0x75;
            _Msg[1] = (byte)RecordPosition;
        }
    }
}
