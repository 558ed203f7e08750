/*
 * Packs four 16-bit calibration values, commanded and actual offset and commanded and actual gain,
 * into a nine-byte packet after the command byte. Each value is stored big-endian in its own byte
 * pair, from byte 1 to byte 8.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class SetBPCalibrationParameters : VitalsMessage
    {
        public override string Name
        {
            get { return "Set BP Calibration Parameters"; }
        }

        public int CommandedOffset
        {
            // Setting 1000 writes 3 to byte 1 and 232 to byte 2, which reads back as (3 << 8) +
            // 232 = 1000; masking a byte with 0xFF leaves it unchanged.
            get { return ((_Msg[1] & 0xFF) << 8) + _Msg[2]; }
            set { _Msg[2] = (byte)(value & 0xFF); _Msg[1] = (byte)(value >> 8); }
        }

        public int ActualOffset
        {
            get { return ((_Msg[3] & 0xFF) << 8) + _Msg[4]; }
            set { _Msg[4] = (byte)(value & 0xFF); _Msg[3] = (byte)(value >> 8); }
        }

        public int CommandedGain
        {
            get { return ((_Msg[5] & 0xFF) << 8) + _Msg[6]; }
            set { _Msg[6] = (byte)(value & 0xFF); _Msg[5] = (byte)(value >> 8); }
        }

        public int ActualGain
        {
            get { return ((_Msg[7] & 0xFF) << 8) + _Msg[8]; }
            set { _Msg[8] = (byte)(value & 0xFF); _Msg[7] = (byte)(value >> 8); }
        }

        public SetBPCalibrationParameters(byte[] msg)
            : base(msg)
        {
        }

        public SetBPCalibrationParameters() : base(new byte[9])
        {
            _Msg[0] = (byte)'K';
        }
    }
}
