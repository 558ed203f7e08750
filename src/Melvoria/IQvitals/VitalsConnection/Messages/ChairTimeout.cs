/*
 * Labels the chair timeout message by overriding Name; its bytes go as given to VitalsMessage.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    /// <summary> Message code 0x05. </summary>
    public class ChairTimeout : VitalsMessage
    {
        public override string Name { get { return "Chair Timeout"; } }
        public ChairTimeout(byte[] msg) : base(msg) { }
    }
}
