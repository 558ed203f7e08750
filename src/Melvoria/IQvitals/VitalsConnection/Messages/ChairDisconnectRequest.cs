/*
 * Gives the chair disconnect request a display name; the constructor passes its bytes as given to
 * VitalsMessage.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    /// <summary> Message code 0x32. </summary>
    public class ChairDisconnectRequest : VitalsMessage
    {
        public override string Name { get { return "Chair Disconnect Request"; } }
        public ChairDisconnectRequest(byte[] msg) : base(msg) { }
    }
}
