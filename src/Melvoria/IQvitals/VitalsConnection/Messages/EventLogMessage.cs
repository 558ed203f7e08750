/*
 * Names the event log message and, through the nested Request type, the request for it; each
 * overrides only Name and passes its bytes as given to VitalsMessage.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    /// <summary> Message code 0x99. </summary>
    public class EventLogMessage : VitalsMessage
    {
        public override string Name { get { return "Event Log Message"; } }

        /// <summary> Message code 0x98. </summary>
        public class Request : VitalsMessage
        {
            public override string Name { get { return "Event Log Request"; } }
            public Request(byte[] msg) : base(msg) { }
        }

        public EventLogMessage(byte[] msg) : base(msg) { }
    }
}
