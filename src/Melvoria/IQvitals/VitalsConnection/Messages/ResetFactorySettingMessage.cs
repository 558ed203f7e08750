/*
 * Builds a one-byte reset-to-factory-settings command that holds only its command code, or wraps a
 * received packet.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class ResetFactorySettingMessage : VitalsMessage
    {
        public ResetFactorySettingMessage(byte[] msg) : base(msg) { }

        public ResetFactorySettingMessage() : base(new byte[1])
        {
            _Msg[0] = 0x2a;
        }
        public override string Name { get { return "Reset to Factory Settings Message"; } }
    }
}
