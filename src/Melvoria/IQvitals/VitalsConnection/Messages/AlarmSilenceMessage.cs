/*
 * Reports the alarm silence state as a three-byte message with code 0x51. Byte 1 holds the silent,
 * audible or disabled mode, and byte 2 holds the alarm number. The nested Request is a single byte
 * with code 0x71.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class AlarmSilenceMessage : VitalsMessage
    {
        #region Type Definitions
        public enum Mode
        {
            SILENT = 0,
            AUDIBLE = 1,
            DISABLED = 2
        }
        #endregion

        #region Properties
        public override string Name { get { return "Alarm Silence Message"; } }
        /// <summary>
        /// The whole of byte 1 is cast to Mode, so only the values 0, 1 and 2 have names.
        /// </summary>
        public Mode AlarmModeState { get { return (Mode)_Msg[1]; } set { _Msg[1] = (byte)value; } }
        public int AlarmNumber { get { return _Msg[2]; } set { _Msg[2] = (byte)value; } }
        public AlarmSilenceMessage(byte[] msg) : base(msg) { }
        #endregion

        #region Constructor
        public AlarmSilenceMessage()
            : base(new byte[3])
        {
            _Msg[0] = 0x51;
        }
        #endregion

        public class Request : VitalsMessage
        {
            public override string Name { get { return "Alarm Silence Request"; } }

            public Request(byte[] msg) : base(msg) { }
            public Request()
                : base(new byte[1])
            {
                _Msg[0] = 0x71;
            }
        }
    }

}
