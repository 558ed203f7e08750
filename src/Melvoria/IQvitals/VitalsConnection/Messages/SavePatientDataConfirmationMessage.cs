/*
 * Wraps the two-byte save-patient confirmation, where byte 1 reports the outcome. IsSuccess is
 * true only when that byte is exactly 1, so any other value, such as 2 or 255, reads as false.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class SavePatientDataConfirmationMessage : VitalsMessage
    {
        public bool IsSuccess
        {
            get { return (_Msg[1] == 1); }
            set { _Msg[1] = (byte)(value ? 1 : 0); }
        }
        public SavePatientDataConfirmationMessage(byte[] msg)
            : base(msg)
        {
        }

        public SavePatientDataConfirmationMessage()
            : base(new byte[2])
        {
            _Msg[0] = 0x3B;
        }
        
        public override string Name
        {
            get { return "Save Patient Confirmation Message"; }
        }
}
}
