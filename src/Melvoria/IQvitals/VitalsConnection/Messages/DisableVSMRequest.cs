/*
 * Labels the Disable VSM request by overriding Name; its bytes go as given to VitalsMessage's
 * constructor.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    /// <summary> Message code 0x0B. </summary>
    public class DisableVSMRequest : VitalsMessage
    {
        public override string Name { get { return "Disable VSM Request"; } }
        public DisableVSMRequest(byte[] msg) : base(msg) { }
    }
}
