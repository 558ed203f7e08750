/*
 * Labels the firmware update message by overriding Name; its bytes go as given to VitalsMessage.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    /// <summary> Message code 0x09. </summary>
    public class FirmwareUpdate : VitalsMessage
    {
        public override string Name { get { return "Firmware Update"; } }
        public FirmwareUpdate(byte[] msg) : base(msg) { }
    }
}
