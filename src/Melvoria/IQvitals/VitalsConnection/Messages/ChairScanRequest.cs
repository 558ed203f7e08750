/*
 * Builds a 7-byte chair scan request whose first byte is the character '0'; the parameterless
 * constructor leaves the other six bytes zero.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class ChairScanRequest : VitalsMessage
    {
        public override string Name
        {
            get
            {
                return "Chair Scan Request";
            }
        }
        public ChairScanRequest(byte[] msg) : base(msg) { }
        public ChairScanRequest() : base(new byte[7]) { _Msg[0] = (byte)'0'; }
    }
}
