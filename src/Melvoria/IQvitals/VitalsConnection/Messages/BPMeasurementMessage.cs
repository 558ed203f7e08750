/*
 * Models the blood pressure measurement message. Byte 1 holds a session mode and bytes 2 and 3
 * hold a 16-bit big-endian Measure value. The outer class only wraps received bytes, while the
 * nested four-byte Request, with code 0x62, builds a new message either with Measure left at zero
 * or with a given value.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class BPMeasurementMessage : VitalsMessage 
    {
        #region Properties
        public override string Name { get { return "BP Measurement Message"; } }
        public NIBPSessionInformationMessage.Mode mode { get { return (NIBPSessionInformationMessage.Mode)BitOperator.GetBits(_Msg[1], 0, 8); }
                                                       set { _Msg[1] = BitOperator.SetBits(_Msg[1], (int)value, 0, 8); } }
        /// <summary>
        /// Big-endian pair: byte 2 is the high byte and byte 3 the low byte. The setter keeps only
        /// 16 bits, so 70000 is stored as 0x11 and 0x70 and reads back as 4464.
        /// </summary>
        public int Measure { get { return (((_Msg[2] & 0xFF) << 8) + _Msg[3]); } set { _Msg[3] = (byte)(value & 0xFF); _Msg[2] = (byte)(value >> 8); } }

        public BPMeasurementMessage(byte[] msg) : base(msg) { }
        #endregion

        public class Request : VitalsMessage
        {
            public override string Name { get { return "BP Measurement Request"; } }

            public Request(byte[] msg) : base(msg) { }
            public Request(NIBPSessionInformationMessage.Mode nibpMode = NIBPSessionInformationMessage.Mode.SPOT)
                : base(new byte[4])
            {
                _Msg[0] = 0x62;
                _Msg[1] = (byte)nibpMode;
            }
            /// <summary>
            /// Writes Measure in the same big-endian layout as the outer Measure property. For
            /// example, 300 puts 0x01 in byte 2 and 0x2C in byte 3.
            /// </summary>
            public Request(int  Measure, NIBPSessionInformationMessage.Mode nibpMode = NIBPSessionInformationMessage.Mode.SPOT)
                : base(new byte[4])
            {
                _Msg[0] = 0x62;
                _Msg[1] = (byte)nibpMode;
                _Msg[3] = (byte)(Measure & 0xFF);
                _Msg[2] = (byte)(Measure >> 8);
            }
            public NIBPSessionInformationMessage.Mode NIBPMode
            {
                get
                { return (NIBPSessionInformationMessage.Mode)_Msg[1]; }
                set
                { _Msg[1] = (byte)value; }
            }
        }
    }
}
