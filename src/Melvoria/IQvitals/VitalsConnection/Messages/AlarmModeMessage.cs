/*
 * Carries the adult or pediatric alarm mode as a two-byte message with code 0x46, where byte 1
 * holds the Mode value. The nested Request is a single byte with code 0x66 and carries no fields.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class AlarmModeMessage : VitalsMessage
    {
        #region Type Definitions
        public enum Mode
        {
            ADULT = 0,
            PEDIATRIC = 1
        }
        #endregion

        #region Properties
        public override string Name { get { return "Alarm Mode Message"; } }
        /// <summary>
        /// The whole of byte 1 is cast to Mode, so a received value other than 0 or 1 comes back as
        /// an unnamed Mode value.
        /// </summary>
        public Mode AlarmModeState { get { return (Mode)_Msg[1]; } set { _Msg[1] = (byte)value; } }
        public AlarmModeMessage(byte[] msg) : base(msg) { }
        #endregion

        #region Constructor
        public AlarmModeMessage()
            : base(new byte[2])
        {
            _Msg[0] = 0x46;
        }
        #endregion
        public class Request : VitalsMessage
        {
            public override string Name { get { return "Alarm Mode Request"; } }

            public Request(byte[] msg) : base(msg) { }
            public Request()
                : base(new byte[1])
            {
                _Msg[0] = 0x66;
            }
        }
    }
}
