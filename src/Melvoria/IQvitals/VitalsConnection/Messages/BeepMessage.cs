/*
 * Holds a beep count as a 16-bit big-endian value in bytes 1 and 2 of a three-byte message whose
 * first byte is 0x5e.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class BeepMessage : VitalsMessage
    {
        #region Properties
        public override string Name { get { return "Beep"; } }
        /// <summary>
        /// Byte 1 is the high byte, so a count of 258 is stored as 0x01 and 0x02.
        /// </summary>
        public int BeepCount { get { return (((_Msg[1] & 0xFF) << 8) + _Msg[2]); } set { _Msg[2] = (byte)(value & 0xFF); _Msg[1] = (byte)(value >> 8); } }
        public BeepMessage(byte[] msg) : base(msg) { }
        #endregion

        #region Constructor
        public BeepMessage()
            : base(new byte[3])
        {
            _Msg[0] = 0x5e;
        }
        #endregion
    }
}
