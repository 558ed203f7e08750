/*
 * Labels the chair signal lost message by overriding Name; its bytes go as given to VitalsMessage.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    /// <summary> Message code 0x36. </summary>
    public class ChairSignalLost : VitalsMessage
    {
        public override string Name { get { return "Chair Signal Lost"; } }
        public ChairSignalLost(byte[] msg) : base(msg) { }
    }
}
