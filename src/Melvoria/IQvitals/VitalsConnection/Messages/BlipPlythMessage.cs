/*
 * Carries one blip value and one waveform sample in bytes 1 and 2 of a three-byte broadcast whose
 * code is 0x42. Each setter casts to byte, so values above 255 wrap.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class BlipPlythMessage : VitalsMessage
    {
        #region Properties
        public override string Name { get { return "Blip and Plyth Broadcast"; } }
        public int Blip { get { return _Msg[1]; } set { _Msg[1] = (byte)value; } }
        public int Wave { get { return _Msg[2]; } set { _Msg[2] = (byte)value; } }
        #endregion
        #region Constructor
        public BlipPlythMessage(byte[] msg) : base(msg) { }
        public BlipPlythMessage()
            : base(new byte[3])
        {
            _Msg[0] = 0x42;
        }
        #endregion
    }
}
