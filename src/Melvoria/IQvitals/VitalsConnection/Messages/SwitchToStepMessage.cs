/*
 * Builds a two-byte message starting with 0x9A. Its one field, ToStep, goes through BitOperator
 * with the arguments 0 and 1 on byte 1, and any nonzero result reads as true.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class SwitchToStepMessage : VitalsMessage
    {
        public override string Name
        {
            get
            {
                return "Switch To Step";
            }
        }

        public SwitchToStepMessage(byte[] msg) : base(msg) { }
        public SwitchToStepMessage() : base(new byte[2]) { _Msg[0] = 0x9A; }

        public bool ToStep
        {
            set
            {
                _Msg[1] = BitOperator.SetBits(_Msg[1], value ? 1 : 0, 0, 1);
            }
            get
            {
                return BitOperator.GetBits(_Msg[1], 0, 1) == 0 ? false : true;
            }
        }
    }
}
