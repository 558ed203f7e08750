/*
 * Encodes the SpO2 settings in a three-byte packet. Byte 0 is the command code. Byte 1 holds the
 * line frequency in bit 7 and three feature flags in bits 1 to 3. Byte 2 holds the sensitivity
 * algorithm in bits 4 and 5 and the averaging time in bits 0 to 2. The nested Request is only the
 * one-byte command.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
	public class SpO2SettingMessage : VitalsMessage
	{
        public enum DisableEnableStatus
        {
            Disable = 0,
            Enable = 1
        };
		/// <summary>
		/// Kept in a two-bit field: 0 to 2 are named, and a stored 3 reads back as an unnamed
		/// value.
		/// </summary>
		public enum EnumAlgorithm
		{
			Maximum = 0,
			Normal = 1,
			APOD = 2
		}

		/// <summary>
		/// Stored in a three-bit field, which fits all seven values from 0 to 6; the pattern 7
		/// would read back as an unnamed value.
		/// </summary>
		public enum EnumAveragingTime
		{
			Sec2to4 = 0,
			Sec4to6 = 1,
			Sec8 = 2,
			Sec10 = 3,
			Sec12 = 4,
			Sec14 = 5,
			Sec16 = 6
		}

		public enum EnumFreq
		{
			Ghz60 = 0,
			Ghz50 = 1
		}

		public SpO2SettingMessage(byte[] msg)
			: base(msg)
		{
		}

		public SpO2SettingMessage()
			: base(new byte[3])
		{
			_Msg[0] = 0x4F;
		}

		public override string Name
		{
			get { return "SpO2 Settings"; }
		}

		public EnumFreq LineFreq
		{
			get { return BitOperator.GetBits<EnumFreq>(_Msg[1], 7, 1); }
			set { _Msg[1] = BitOperator.SetBits<EnumFreq>(_Msg[1], value, 7, 1); }
		}

		public bool PIBarsFeatureFlag
		{
			get { return (BitOperator.GetBits(_Msg[1], 3, 1) == 1); }
			set { _Msg[1] = BitOperator.SetBits(_Msg[1], value?1:0, 3, 1); }
		}

		public bool PlethysmographFeatureFlag
		{
			get { return (BitOperator.GetBits(_Msg[1], 1, 1) == 1); }
			set { _Msg[1] = BitOperator.SetBits(_Msg[1], value?1:0, 1, 1); }
		}
		public bool PIValueFeatureFlag
		{
			get { return (BitOperator.GetBits(_Msg[1], 2, 1) == 1); }
			set { _Msg[1] = BitOperator.SetBits(_Msg[1], value ? 1 : 0, 2, 1); }
		}

		public EnumAlgorithm SensitivityAlgorithm
		{
			get { return BitOperator.GetBits<EnumAlgorithm>(_Msg[2], 4, 2); }
			set { _Msg[2] = BitOperator.SetBits<EnumAlgorithm>(_Msg[2], value, 4, 2); }
		}

		public EnumAveragingTime SpO2AveragingTime
		{
			get { return BitOperator.GetBits<EnumAveragingTime>(_Msg[2], 0, 3); }
			set { _Msg[2] = BitOperator.SetBits<EnumAveragingTime>(_Msg[2], value, 0, 3); }
		}
		
		public class Request : VitalsMessage
        {
            public override string Name
            {
                get { return ("SpO2 Settings Request"); }
            }

            public Request(byte[] msg)
                : base(msg)
            {
            }

			public Request(int mapEnableFlag = 0)
                : base(new byte[1])
            {
                _Msg[0] = 0x6F;
            }
            
        }
	}
}
