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

        public int FirstButton
        {
            get { return BitOperator.GetBits(_Msg[2], 0, 8); }
            set { _Msg[2] = BitOperator.SetBits(_Msg[2], value, 0, 8); }
        }

        public int SecondButton
        {
            get { return BitOperator.GetBits(_Msg[4], 0, 8); }
            set { _Msg[4] = BitOperator.SetBits(_Msg[4], value, 0, 8); }
        }

        public override string Name
        {
            get { return "SPRINT Done"; }
        }
    }
}
