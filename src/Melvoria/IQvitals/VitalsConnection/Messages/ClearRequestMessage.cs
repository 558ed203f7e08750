/*
 * Labels the clear request message by overriding Name; its bytes go as given to VitalsMessage's
 * constructor.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    /// <summary> Message code 0x63. </summary>
    public class ClearRequestMessage : VitalsMessage
    {
        public override string Name { get { return "Clear Request Message"; } }
        public ClearRequestMessage(byte[] msg) : base(msg) { }
    }
}
