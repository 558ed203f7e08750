/*
 * Gives the chair disconnect response a display name; the constructor passes its bytes as given to
 * VitalsMessage.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    /// <summary> Message code 0x35. </summary>
    public class ChairDisconnectResponse : VitalsMessage
    {
        public override string Name { get { return "Chair Disconnect Response"; } }
        public ChairDisconnectResponse(byte[] msg) : base(msg) { }
    }
}
