/*
 * Defines a BLE device message with no fields: a new instance is one byte holding the code 0x5e.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class BLEDevice : VitalsMessage
    {
        #region Properties
        public override string Name { get { return "BLE Device Message"; } }
        #endregion

        #region Constructor
        public BLEDevice(byte[] msg) : base(msg) { }
        public BLEDevice()
            : base(new byte[1])
        {
            _Msg[0] = 0x5e;
        }
        #endregion
    }
}
