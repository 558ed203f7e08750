/*
 * Builds a four-byte start-calibration request. The inflation value sits big-endian in bytes 1 and
 * 2, and the pressure correction choice sits in byte 3, where Linearized is 0 and NONE is 1.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
	public class StartBPCalibrationRequest : VitalsMessage
	{
		public enum EnumPressureCorrection
		{
			Linearized = 0,
			NONE
		}

		public StartBPCalibrationRequest(byte[] msg)
			: base(msg)
		{
		}

		public StartBPCalibrationRequest(EnumPressureCorrection PressureCorrectionID = EnumPressureCorrection.Linearized)
			: base(new byte[4])
		{
			_Msg[0] = (byte)'d';
			// The constructor and the PressureCorrection property both use the whole of byte 3.
			_Msg[3] = (byte)PressureCorrectionID;
		}

		public override string Name
		{
			get { return "Start BP Calibration Request"; }
		}

		public int InflationValue
		{
			get { return ((_Msg[1] & 0xFF) << 8) + _Msg[2]; }
			set { _Msg[2] = (byte)(value & 0xFF); _Msg[1] = (byte)(value >> 8); }
		}

		public EnumPressureCorrection PressureCorrection
		{
			get { return BitOperator.GetBits<EnumPressureCorrection>(_Msg[3], 0, 8); }
			set { _Msg[3] = BitOperator.SetBits<EnumPressureCorrection>(_Msg[3], value, 0, 8); }
		}
	}
}
