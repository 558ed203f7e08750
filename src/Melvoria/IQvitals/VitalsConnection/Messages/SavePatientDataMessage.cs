/*
 * Builds a 13-byte save-patient command: a command byte followed by a 12-character patient ID.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class SavePatientDataMessage : VitalsMessage
    {

        public enum Mode {SILENCE = 0, AUDIBLE = 1, DISABLE = 2 };
        public string PatientIDString
        {
            get
            {
                // Substring needs at least 13 decoded characters and throws on a shorter packet.
                string convert = System.Text.Encoding.UTF8.GetString(_Msg);
                string temp = convert.Substring(1, 12);
                return (temp);
            }
            set
            {
                // Each character's low byte goes into byte 1 onward, so only ASCII round-trips
                // through the UTF-8 getter. An ID longer than 12 characters runs past a 13-byte
                // array and throws.
                for (int i = 0; i < value.Length; i++)
                {
                    _Msg[i + 1] = (byte)value[i];
                }
            }
        }
        public SavePatientDataMessage(byte[] msg)
            : base(msg)
        {
        }

        public SavePatientDataMessage()
            : base(new byte[13])
        {
            _Msg[0] = (byte)'e';
        }
        
        public override string Name
        {
            get   { return "Save Patient Data Message"; }
        }
    }
}
