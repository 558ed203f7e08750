/*
 * Wraps a three-byte general-settings frame: byte 0 is the command code, byte 1 packs language,
 * volume and brightness as two-bit fields, and byte 2 holds the screen sleep time. The nested
 * Request is a one-byte frame holding only its own command code.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class GeneralSettingMessage:VitalsMessage
	{
		public override string Name { get { return "General Settings Message"; } }
		public class Request : VitalsMessage
		{
			public override string Name { get { return "General Settings Request"; } }
			public Request(byte[] msg) : base(msg) {}
			public Request() : base(new byte[1])
			{
				_Msg[0] = 0x67;
			}
		}
		public enum LanguageType
		{
			ENGLISH = 0x00,
			FRENCH = 0x01,
			SPANISH = 0x02,
		}
		public enum VolumeType
		{
			LOW = 0x00,
			MEDIUM = 0x01,
			HIGH = 0x02
		}
		public enum BrightnessEnum
		{
			LOW = 0x00,
			MEDIUM = 0x01,
			HIGH = 0x02
		}
		
		/// <summary>
		/// Language, Volume and Brightness read the two-bit fields at offsets 6, 4 and 2 of byte 1,
		/// so the lowest two bits are not read by this class.
		/// </summary>
		public LanguageType Language
		{
			get { return GetBits<LanguageType>(_Msg[1],6,2); }
			set { _Msg[1] = SetBits<LanguageType>(_Msg[1], value,6,2);	}
		}
		public VolumeType Volume
		{
			get { return GetBits<VolumeType>(_Msg[1],4,2); }
			set { _Msg[1] = SetBits<VolumeType>(_Msg[1], value,4,2);	}
		}
		public BrightnessEnum Brightness
		{
			get { return GetBits<BrightnessEnum>(_Msg[1],2,2); }
			set { _Msg[1] = SetBits<BrightnessEnum>(_Msg[1], value,2,2);	}
		}
		public int ScreenSleepTime 
		{ 
			get { return _Msg[2]; } 
			// The cast keeps only the low eight bits, so 300 is stored as 44.
			set { _Msg[2] = (byte)value; } 
		}

        public GeneralSettingMessage(byte[] msg) :base(msg)
        {
        }

        public GeneralSettingMessage() : base(new byte[3])
        {
            _Msg[0] = 0x47;
        }

    }
}
