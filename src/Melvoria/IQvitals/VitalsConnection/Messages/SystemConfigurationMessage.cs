/*
 * Two-byte configuration message whose byte 0 is ')' and whose four capability fields are packed
 * into byte 1. The nested Request is the one-byte '(' message that asks for it.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
	public class SystemConfigurationMessage : VitalsMessage
	{
        public override string Name
		{
			get
			{
				return "System Configuration Message";
			}
		}
		
		/// <summary>
		/// The numbers passed to BitOperator (7, 6 and 4, then 0 with 2) line up with the masks
		/// StatusMessage uses in byte 22 for monitoring, alarms, wireless and SpO2 type.
		/// </summary>
		public bool SupportMonitoring
		{
			set
			{
				_Msg[1] = BitOperator.SetBits(_Msg[1], value? 1:0, 7, 1);
			}
			get
			{
                return BitOperator.GetBits(_Msg[1], 7, 1) == 1;
			}
		}
		public bool SupportPhysiologicalAlarms
		{
			set
			{
				_Msg[1] = BitOperator.SetBits(_Msg[1], value ? 1 : 0, 6, 1);
			}
			get
			{
				return BitOperator.GetBits(_Msg[1], 6, 1) == 1;
			}
		}
		public bool SupportWireless
		{
			set
			{
				_Msg[1] = BitOperator.SetBits(_Msg[1], value ? 1 : 0, 4, 1);
			}
			get
			{
				return BitOperator.GetBits(_Msg[1], 4, 1) == 1;
			}
		}
		/// <summary>
		/// Reuses StatusMessage.EnumSpO2Type, so both messages share the same set of sensor kinds.
		/// </summary>
		public StatusMessage.EnumSpO2Type SPO2Support
		{
			set
			{
				_Msg[1] = BitOperator.SetBits(_Msg[1], value, 0, 2);
			}
			get
			{
				return BitOperator.GetBits<StatusMessage.EnumSpO2Type>(_Msg[1], 0, 2);
			}
		}

		public SystemConfigurationMessage(byte[] msg) : base(msg) { }
        public SystemConfigurationMessage() : base(new byte[2]) { _Msg[0] = (byte)')'; }
        public class Request : VitalsMessage
        {
            public override string Name
            {
                get
                {
                    return "System Configuration Message Request";
                }
            }
            public Request(byte[] msg) : base(msg) { }
            public Request() : base(new byte[1]) { _Msg[0] = (byte)'('; }
        }
	}
}
