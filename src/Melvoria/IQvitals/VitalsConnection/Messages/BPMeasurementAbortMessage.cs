/*
 * Models the blood pressure measurement abort, where byte 1 holds the NIBP mode. The outer class
 * only wraps received bytes. The nested two-byte Request, with code 0x70, is what builds a new
 * abort for a given mode.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class BPMeasurementAbortMessage : VitalsMessage
    {
        #region Type Definitions
        public enum NIBPMode
        {
            SPOT = 0,
            INTERVAL = 1,
            CONTINUOUS = 2,
            AVERAGE = 3,
            SPRINT = 4,
            CUSTOM = 5
        }
        #endregion

        #region Properties
        public override string Name { get { return "BP Measurement Abort Request"; } }
        public NIBPMode mode { get { return (NIBPMode)BitOperator.GetBits(_Msg[1], 0, 8); }
            set { _Msg[1] = BitOperator.SetBits(_Msg[1], (int)value, 0, 8); } }
        /// <summary>
        /// After the base constructor runs, 0x70 is written into byte 0 of the array that was
        /// passed in.
        /// </summary>
        public BPMeasurementAbortMessage(byte[] msg) : base(msg) { msg[0] = 0x70; }
        #endregion

        public class Request : VitalsMessage
        {
            public override string Name { get { return "BP Measurement Abort Request"; } }

            public Request(byte[] msg) : base(msg) { }
            /// <summary>
            /// With no argument, the request aborts a SPOT measurement. The mode value is written
            /// whole into byte 1.
            /// </summary>
            public Request(NIBPMode nibpMode = NIBPMode.SPOT)
                : base(new byte[2])
            {
                _Msg[0] = 0x70;
                _Msg[1] = (byte)nibpMode;
            }
            public NIBPMode NIBPMode
            {
                get
                { return (NIBPMode)_Msg[1]; }
                set
                { _Msg[1] = (byte)value; }
            }
        }
    }
}
