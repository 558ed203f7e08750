/*
 * Carries the NIBP interval time in byte 1 of a two-byte frame, after the command code in byte 0,
 * and the nested one-byte Request asks for it. Setting Interval casts the value to a byte, so only
 * 0 to 255 are kept.
 */
using System;

namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class NIBPIntervalTimeMessage:VitalsMessage
    {
        public override string Name { get { return "NIBP Interval Time"; } }

        public class Request : VitalsMessage
        {
            public override string Name { get { return "NIBP Interval Time Request"; } }
            public Request(byte[] msg) : base(msg) {}
            public Request() : base(new byte[1])
            {
                _Msg[0] = 0x69;
            }
        }

        public Int32 Interval
        {
            get { return _Msg[1]; }
            set { _Msg[1] = (byte)value; }
        }

        public NIBPIntervalTimeMessage(byte[] msg):base(msg)
        {

        }
        public NIBPIntervalTimeMessage():base(new byte[2])
        {
            _Msg[0] = 0x49;
        }

    }
}
