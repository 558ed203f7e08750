/*
 * Labels the chair name response by overriding Name; its bytes go as given to VitalsMessage's
 * constructor.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    /// <summary> Message code 0x08. </summary>
    public class ChairNameResponse : VitalsMessage
    {
        public override string Name { get { return "Chair Name Response"; } }
        public ChairNameResponse(byte[] msg) : base(msg) { }
    }
}
