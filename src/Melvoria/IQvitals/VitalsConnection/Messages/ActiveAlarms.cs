/*
 * Defines the active-alarms request, a one-byte message. The parameterless constructor writes the
 * code 0x45 into byte 0, and the byte-array constructor wraps bytes already received.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class ActiveAlarms
    {
        public class Request : VitalsMessage
        {
            public override string Name { get { return "Active Alarms Request"; } }

            public Request(byte[] msg) : base(msg) { }
            public Request()
                : base(new byte[1])
            {
                _Msg[0] = 0x45;
            }
        }
    }
}
