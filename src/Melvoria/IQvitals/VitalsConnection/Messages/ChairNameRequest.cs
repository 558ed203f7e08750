/*
 * Labels the chair name request by overriding Name; its bytes go as given to VitalsMessage's
 * constructor.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    /// <summary> Message code 0x07. </summary>
    public class ChairNameRequest : VitalsMessage
    {
        public override string Name { get { return "Chair Name Request"; } }
        public ChairNameRequest(byte[] msg) : base(msg) { }
    }
}
