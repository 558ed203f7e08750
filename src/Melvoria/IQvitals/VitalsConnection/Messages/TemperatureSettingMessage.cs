/*
 * Temperature settings message of two bytes: 'H', then byte 1 carrying units, predictive mode and
 * default zone through BitOperator at positions 3, 2 and 1, each with a count of 1. The nested
 * Request is the one-byte 'h'.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class TemperatureSettingMessage : VitalsMessage
	{
        /// <summary>
        /// The unit and zone enums take only 0 or 1, matching the single-bit count passed with each
        /// position.
        /// </summary>
        public enum EnumUnitMeasurement { Fahrenheit = 0, Celsius = 1 };
        public enum EnumDefaultZone { Oral = 0, Axil = 1 };
        public enum EnumDisableEnableStatus { Disable = 0, Enable = 1 };

        public override string Name
		{
			get
			{
				return "Temperature Settings";
			}
		}

		public TemperatureSettingMessage(byte[] msg) : base(msg) { }
        public TemperatureSettingMessage() : base(new byte[2]) { _Msg[0] = (byte)'H'; }

		public EnumUnitMeasurement Units
		{
			set
            {
                // The enum is cast to byte before packing, and the getter turns the bits back into
                // the enum through the generic GetBits.
                _Msg[1] = BitOperator.SetBits(_Msg[1], (byte)value, 3, 1);
			}
			get
			{
                return BitOperator.GetBits<EnumUnitMeasurement>(_Msg[1], 3, 1);
			}
		}
		public bool PredictiveModeFlag
		{
			set
			{
                _Msg[1] = BitOperator.SetBits(_Msg[1], value ? 1 : 0, 2, 1);
			}
			get
			{
                return BitOperator.GetBits(_Msg[1], 2, 1) == 1;
			}
		}
		public EnumDefaultZone Zone
		{
			set
            {
                _Msg[1] = BitOperator.SetBits(_Msg[1], (byte)value, 1, 1);
			}
			get
			{
                return BitOperator.GetBits<EnumDefaultZone>(_Msg[1], 1, 1);
			}
		}

        public class Request : VitalsMessage
        {
            public override string Name
            {
                get
                {
                    return "Temperature Settings Request";
                }
            }
            public Request(byte[] msg) : base(msg) { }
            public Request() : base(new byte[1]) { _Msg[0] = (byte)'h'; }
        }
	}
}
