/*
 * Carries the default oral or axillary temperature choice in byte 1 as a TemperatureType number,
 * where ORAL is 0 and AXILLARY is 1. The nested Request builds a two-byte packet with the chosen
 * type already in byte 1.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class OralAxillaryTemperatureMessage : VitalsMessage
    {
        public enum TemperatureType { ORAL, AXILLARY }

        public OralAxillaryTemperatureMessage(byte[] msg)
            : base(msg)
        {
        }

		public override string Name
		{
			get { return "Oral Axillary Temperature Message"; }
		}

        public TemperatureType DefaultTemperatureType
		{
			// All eight bits of byte 1 are read as the enum, so a byte other than 0 or 1 gives a
			// value outside the named members.
			get { return BitOperator.GetBits<TemperatureType>(_Msg[1], 0, 8); }
            set { _Msg[1] = BitOperator.SetBits<TemperatureType>(_Msg[1], value, 0, 8); }
		}

		public class Request : VitalsMessage
        {
			public override string Name
			{
				get { return "ORAL AXILLARY Temperature Request"; }
			}

            public Request(byte[] msg)
                : base(msg)
            {
            }

            public Request(TemperatureType temperatureType = TemperatureType.ORAL)
                : base(new byte[2])
            {
                _Msg[0] = 0x74;
                _Msg[1] = (byte)temperatureType;
            }
            
            public TemperatureType TemperatureType
            {
                get { return (TemperatureType)_Msg[1]; }
                set { _Msg[1] = (byte)value; }
            }
        }
    }
}
