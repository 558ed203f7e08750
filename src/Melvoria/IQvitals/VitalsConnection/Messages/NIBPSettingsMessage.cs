/*
 * Reads and writes the NIBP settings packet in place in a byte array: byte 0 is the command code,
 * byte 1 packs eight one-bit settings, and bytes 2 to 17 hold the interval, inflation and custom
 * values. The parameterless constructor builds 18 bytes and trims them to 15 when
 * VitalsConnection.WithSPRINT is false, which is why the custom properties check the length. The
 * nested Request builds a separate one-byte packet.
 */
using System;

namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class NIBPSettingsMessage : VitalsMessage
    {
        public enum DisableEnableStatus
        {
            Disable = 0,
            Enable = 1
        };
            
        public enum ReadingMethodEnum
        {
            Linear,
            Step,
            NotSet = -1
        }
        /// <summary>
        /// Size the built packet is cut to without SPRINT, dropping bytes 15 to 17; only the
        /// parameterless constructor reads it.
        /// </summary>
        public int BitsLength = 15;
        public NIBPSettingsMessage(byte[] msg) : base(msg)
        {
        }

        public NIBPSettingsMessage() : base(new byte[18])
        {
            _Msg[0] = 0x4E;
            // Array.Resize keeps the first 15 bytes, so the command code written just above
            // survives the trim.
            if(!VitalsConnection.WithSPRINT)
            {
                Array.Resize(ref _Msg, BitsLength);
            }
        }

		public override string Name
		{
			get { return "NIBP Settings"; }
		}

		public bool NIBPModeCUSTOMSPRINTEnabled
		{
			get { return (BitOperator.GetBits(_Msg[1], 6, 1) == 1); }
			set { _Msg[1] = BitOperator.SetBits(_Msg[1], value?1:0, 6, 1); }
		}

		public bool NIBPModeSPRINTEnabled
		{
			get { return (BitOperator.GetBits(_Msg[1], 5, 1) == 1); }
			set { _Msg[1] = BitOperator.SetBits(_Msg[1], value?1:0, 5, 1); }
		}

		public bool MAPEnableFlag
		{
			get { return ((BitOperator.GetBits(_Msg[1], 4, 1)) == 1); }
			set { _Msg[1] = BitOperator.SetBits(_Msg[1], value ? 1 : 0, 4, 1); }
		}

		public ReadingMethodEnum NIBPReadingMethod
		{
			get { return BitOperator.GetBits<ReadingMethodEnum>(_Msg[1], 3, 1); }
			set { _Msg[1] = BitOperator.SetBits<ReadingMethodEnum>(_Msg[1], value, 3, 1); }
		}
		public bool NIBPModeIntervalEnabled
		{
			get { return (BitOperator.GetBits(_Msg[1], 2, 1) == 1); }
			set { _Msg[1] = BitOperator.SetBits(_Msg[1], value?1:0, 2, 1); }
		}

		public bool NIBPModeContinuousEnabled
		{
			get { return (BitOperator.GetBits(_Msg[1], 1, 1) == 1); }
			set { _Msg[1] = BitOperator.SetBits(_Msg[1], value?1:0, 1, 1); }
		}

		public bool NIBPModeAveragingEnabled
		{
			get { return (BitOperator.GetBits(_Msg[1], 0, 1) == 1); }
			set { _Msg[1] = BitOperator.SetBits(_Msg[1], value?1:0, 0, 1); }
		}
		
		public int DefaultInterval
		{
            get { return _Msg[2]; }
            set { _Msg[2] = (byte)value; }
        }		
		
		/// <summary>
		/// Big-endian over bytes 3 and 4: setting 300 writes 1 to byte 3 and 44 to byte 4, and the
		/// getter returns (1 &lt;&lt; 8) + 44 = 300. Bits above 16 are lost in the byte casts. The
		/// next three adult values use the following byte pairs in the same way.
		/// </summary>
		public int AdultInflation1
		{
			get { return (_Msg[3] << 8) + _Msg[4]; }
			set { _Msg[4] = (byte)(value & 0xFF); _Msg[3] = (byte)(value >> 8); }
		}

		public int AdultInflation2
		{
			get { return (_Msg[5] << 8) + _Msg[6]; }
			set { _Msg[6] = (byte)(value & 0xFF); _Msg[5] = (byte)(value >> 8); }
		}

		public int AdultInflation3
		{
			get { return (_Msg[7] << 8) + _Msg[8]; }
			set { _Msg[8] = (byte)(value & 0xFF); _Msg[7] = (byte)(value >> 8); }
		}

		public int AdultInflation4
		{
			get { return (_Msg[9] << 8) + _Msg[10]; }
			set { _Msg[10] = (byte)(value & 0xFF); _Msg[9] = (byte)(value >> 8); }
		}
		

		/// <summary>
		/// Pediatric values take one byte each, so they wrap past 255: setting 300 stores 44.
		/// </summary>
		public int PediatricInflation1
		{
			get { return _Msg[11]; }
			set { _Msg[11] = (byte)value; }
		}
		public int PediatricInflation2
		{
			get { return _Msg[12]; }
			set { _Msg[12] = (byte)value; }
		}

		public int PediatricInflation3
		{
			get { return _Msg[13]; }
			set { _Msg[13] = (byte)value; }
		}

		public int PediatricInflation4
		{
			get { return _Msg[14]; }
			set { _Msg[14] = (byte)value; }
		}
		
		/// <summary>
		/// On a 15-byte packet this reads 0 and the setter does nothing; the next two properties
		/// apply the same guard to bytes 16 and 17.
		/// </summary>
		public int CustomStartDelay
		{
			get { return (_Msg.Length > 15) ? _Msg[15] : 0; }
			set { if (_Msg.Length > 15) _Msg[15] = (byte)value; }
		}
		public int CustomInterval
		{
			get { return (_Msg.Length > 16) ? _Msg[16] : 0; }
			set { if (_Msg.Length > 16) _Msg[16] = (byte)value; }
		}
		public int CustomReadingCount
		{
			get { return (_Msg.Length > 17) ? _Msg[17] : 0; }
			set { if (_Msg.Length > 17) _Msg[17] = (byte)value; }
		}
		/// <summary>
		/// Bit 7 of byte 1 is the one bit that the mode flags above, which use bits 0 to 6, leave
		/// free.
		/// </summary>
		public bool DiscardFirstValue
		{
			get { return (BitOperator.GetBits(_Msg[1], 7, 1) == 1); }
			set { _Msg[1] = BitOperator.SetBits(_Msg[1],  value ? 1 : 0, 7, 1); }
		}

		public class Request : VitalsMessage
        {
            public override string Name
            {
                get { return ("NIBP Settings Request"); }
            }

            public Request(byte[] msg)
                : base(msg)
            {
            }

            public Request(ReadingMethodEnum readingMethod = ReadingMethodEnum.Linear)
                : base(new byte[1])
            {
                _Msg[0] = 0x6E;
            }
            
        }

    }
}
