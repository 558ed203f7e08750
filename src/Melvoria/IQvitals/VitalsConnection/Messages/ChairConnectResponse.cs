/*
 * Gives the chair connect response a display name by overriding Name; its bytes pass as given to
 * VitalsMessage.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    /// <summary> Message code 0x34. </summary>
    public class ChairConnectResponse : VitalsMessage
    {
        public override string Name { get { return "Chair Connect Response"; } }
        public ChairConnectResponse(byte[] msg) : base(msg) { }
    }
}
