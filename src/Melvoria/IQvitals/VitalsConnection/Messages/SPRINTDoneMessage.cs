/*
 * Holds a six-byte SPRINT done packet: a done value in byte 1, followed by two 16-bit button
 * values.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class SPRINTDoneMessage : VitalsMessage
    {
        public SPRINTDoneMessage(byte[] msg): base(msg) { }
        public SPRINTDoneMessage() : base(new byte[6])
        {
            _Msg[0] = 0x96;
        }
        public int Done
        {
            get { return BitOperator.GetBits(_Msg[1], 0, 8); }
            set { _Msg[1] = BitOperator.SetBits(_Msg[1], value, 0, 8); }
        }

        /// <summary>
        /// Little-endian, unlike the settings messages: setting 300 stores 44 in byte 2 and 1 in
        /// byte 3, and the getter reads back 44 + (1 &lt;&lt; 8) = 300.
        /// </summary>
        public int FirstButton
        {
            get { return _Msg[2] + (_Msg[3] << 8); }
            set { _Msg[2] = (byte)(value & 0xFF); _Msg[3] = (byte)(value >> 8); }
        }

        public int SecondButton
        {
            get { return _Msg[4] + (_Msg[5] << 8); }
            set { _Msg[4] = (byte)(value & 0xFF); _Msg[5] = (byte)(value >> 8); }
        }

        public override string Name
        {
            get { return "SPRINT Done"; }
        }
    }
}
