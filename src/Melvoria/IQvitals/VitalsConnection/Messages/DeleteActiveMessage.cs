/*
 * Labels the delete active message by overriding Name; its bytes go as given to VitalsMessage's
 * constructor.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    /// <summary> Message code 0x3C. </summary>
    public class DeleteActiveMessage : VitalsMessage
    {
        public override string Name { get { return "Delete Active Message"; } }
        public DeleteActiveMessage(byte[] msg) : base(msg) { }
    }
}
