namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    /// <summary> Message code 0x2B. </summary>
    public class NIBPDataDump : VitalsMessage
    {
        public override string Name { get { return "NIBP Data Dump"; } }

        /// <summary> Message code 0x2C. </summary>
        public class Request : VitalsMessage
        {
            public override string Name { get { return "NIBP Data Dump Request"; } }
            public Request(byte[] msg) : base(msg) { }
        }

        public NIBPDataDump(byte[] msg) : base(msg) { }
    }
}
