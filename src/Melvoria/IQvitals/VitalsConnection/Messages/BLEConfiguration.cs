/*
 * Encodes the Bluetooth LE radio settings as a three-byte message with code 0x5D. Byte 1 packs a
 * factory-default flag and a five-bit attenuation, and byte 2 holds the transmit power step. ToDb
 * and FromDb convert between these two fields and one overall dB figure. The nested Request is a
 * single byte with code 0x5B.
 */
using System;

namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class BLEConfiguration : VitalsMessage
    {
        #region Type Definitions
        public enum dBm
        {
            dBm_minus_23 = 0,
            dBm_minus_6 = 1,
            dBm_0 = 2,
            dBm_4 = 3,
        }
        #endregion

        #region Properties
        public override string Name { get { return "BLE Configuration"; } }
        /// <summary>
        /// The flag is stored inverted: a 1 at offset 7 means the settings are not the factory
        /// default, so setting true writes 0.
        /// </summary>
        public bool IsFactoryDefault { get { return BitOperator.GetBits<int>(_Msg[1], 7, 1) != 1; } set { _Msg[1] = BitOperator.SetBits<int>(_Msg[1], (value ? 0 : 1), 7, 1); } }
        public int Attenuation { get { return (BitOperator.GetBits<int>(_Msg[1], 0, 5)); } set { _Msg[1] = BitOperator.SetBits<int>(_Msg[1], value, 0, 5); } }
        public dBm TransmitPower { get { return (BitOperator.GetBits<dBm>(_Msg[2], 0, 2)); } set { _Msg[2] = BitOperator.SetBits<dBm>(_Msg[2], value, 0, 2); } }

        #endregion
        /// <summary>
        /// Returns the dB figure of the transmit power step minus the attenuation. For example,
        /// dBm_minus_6 with an attenuation of 10 gives -16.
        /// </summary>
        public int ToDb()
        {
            int power = 0;
            if (TransmitPower == dBm.dBm_minus_23) power = -23;
            else if (TransmitPower == dBm.dBm_minus_6) power = -6;
            else if (TransmitPower == dBm.dBm_0) power = 0;
            else if (TransmitPower == dBm.dBm_4) power = 4;
            return power - Attenuation;
        }
        /// <summary>
        /// Chooses the highest power step that reaches the requested level, then puts the rest into
        /// attenuation. For example, -20 gives 0 dBm with attenuation 20, -33 gives -6 dBm with
        /// attenuation 27, and -40 gives -23 dBm with attenuation 17. The dBm_4 step is never
        /// chosen here.
        /// </summary>
        public void FromDb(int db)
        {
            if (db > -31)
            {
                TransmitPower = dBm.dBm_0;
                Attenuation = -db;
            }
            else if (db > -37)
            {
                TransmitPower = dBm.dBm_minus_6;
                Attenuation = -6 - db;
            }
            else
            {
                TransmitPower = dBm.dBm_minus_23;
                Attenuation = -23 - db;
            }
        }
        #region Constructor
        public BLEConfiguration(byte[] msg) : base(msg) { }
        public BLEConfiguration()
            : base(new byte[3])
        {
            _Msg[0] = 0x5D;
        }
        #endregion
        public class Request : VitalsMessage
        {
            public override string Name { get { return "BLE Configuration Request"; } }

            public Request(byte[] msg) : base(msg) { }
            public Request()
                : base(new byte[1])
            {
                _Msg[0] = 0x5B;
            }
        }
    }
}
