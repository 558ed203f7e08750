/*
 * Carries a single BLE device setting, such as app connected or pause, in byte 1 of a three-byte
 * message with code 0x5e.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class BLEDeviceMessage : VitalsMessage
    {
        #region Type Definitions
        public enum SettingEnum
        {
            AppConnected = 0x01,
            AppDisconnected = 0x02,
            IntervalNotSet = 0x03,
            Pause = 0x04,
            Resume = 0x05,
        }
        #endregion
        #region Properties
        public override string Name { get { return "BLE Device Message"; } }
        /// <summary>
        /// The whole of byte 1 is cast to SettingEnum, so values outside 0x01 to 0x05 come back
        /// unnamed.
        /// </summary>
        public SettingEnum Setting { get { return (SettingEnum)_Msg[1]; } set { _Msg[1] = (byte)value; } }
        #endregion

        #region Constructor
        public BLEDeviceMessage(byte[] msg) : base(msg) { }
        public BLEDeviceMessage()
            : base(new byte[3])
        {
            _Msg[0] = 0x5e;
        }
        #endregion
    }
}
