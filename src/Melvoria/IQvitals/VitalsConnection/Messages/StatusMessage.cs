/*
 * Decodes and builds the 27-byte status message, whose byte 0 is 'S'. Each property reads or
 * writes a fixed byte or bit field of the shared _Msg buffer. Several properties share one byte,
 * so the inline setters mask out only their own bits and keep the neighbouring ones. Multi-byte
 * numbers are big-endian, and fractional readings are carried as integers in tenths or hundredths.
 * The nested Request is a one-byte 's' message with no fields.
 */
using System;

namespace Melvoria.IQvitals.VitalsConnection.Messages
{
	public class StatusMessage : VitalsMessage
	{
        public override string Name
        {
            get
            {
                return "Status";
            }
        }
		public StatusMessage(byte[] msg) : base(msg) { }
        public StatusMessage() : base(new byte[27]) { _Msg[0] = (byte)'S'; }

        /// <summary>
        /// These byte constants repeat the numeric values of EnumNIBPStatus, so either one can be
        /// compared with the raw NIBPStatus byte.
        /// </summary>
        public const byte NIBPStatus_Initializing = 0x00;
        public const byte NIBPStatus_Ready = 0x01;
        public const byte NIBPStatus_Measuring = 0x02;
        public const byte NIBPStatus_Aborted = 0x03;
        public const byte NIBP_ERROR_AirLeak = 0x04;
        public const byte NIBP_ERROR_Unable = 0x05;
        public const byte NIBP_ERROR_Inflation = 0x06;
        public const byte NIBP_ERROR_Pressure = 0x07;
        public const byte NIBP_ERROR_OverCuffPressure = 0x08;
        public const byte NIBP_ERROR_DeltaLess10 = 0x09;

        public enum EnumOnlineStatus { Offline = 0, Online = 1 };
        /// <summary>
        /// The values 0 to 6 fit the three low bits of byte 1 that DeviceMeasurementStatus reads
        /// and writes.
        /// </summary>
        public enum EnumDeviceMeasurementStatus { NotReady = 0, Spot = 1, Interval = 2, Continuous = 3, Averaging = 4, Sprint = 5, CustomSprint = 6 };
        public enum EnumNIBPStatus { Initializing = 0, Ready = 1, Measuring = 2, Aborted = 3, AirLeak = 4, UnableDetermine = 5, ErrInflation = 6, ErrPressure = 7, OverCuffPressure = 8, DeltaLess10 = 9 };
        public enum EnumSpO2PulseSearch { None = 0, Search = 1, Blink = 2};
        public enum EnumSpO2Interference { None = 0, Light = 1, Heaver = 2};
        public enum EnumHeartRateSource { SpO2 = 0, NIBP = 1 };
        public enum EnumTemperatureSite { Unknown = 0, Oral = 1, Axillary = 2, Rectal = 3, Tympanic = 4 };
        public enum EnumTemperatureMeasurementStatus  {Inactive = 0, InProcess = 1, Done = 2, Error = 3};
        public enum EnumWeightMeasurementStatus { Unavailable = 0, Measure = 1, Valid = 2, Error = 3};
        public enum EnumSpO2Type { None = 0, NellcorR_PCBA = 1, NellcorPMB10 = 2, MasimoMX5 = 3};
        public enum EnumFilacProbeType { None = 0, Oral_Axillary = 1, Rectal = 2};
        public enum EnumBatteryState { InUse = 0, Charging = 1};

        /// <summary>
        /// Byte 1 bits 7 down to 3 hold the online flags in this order: NIPBComStatus,
        /// WCMComStatus, FILACComStatus, LCDComStatus, SpO2ComStatus. Each flag is set by masking
        /// its own bit, here with 0x7F, and ORing in the shifted enum value.
        /// </summary>
        public EnumOnlineStatus NIPBComStatus
        {
            set
            {
                _Msg[1] = (byte)((_Msg[1] & 0x7F) | ((byte)value << 7));
            }
            get
            {
                return (EnumOnlineStatus)((_Msg[1] & 0x80) >> 7);
            }
        }

        /// <summary>
        /// Uses bit 6 of byte 1; the mask 0xBF clears only that bit.
        /// </summary>
        public EnumOnlineStatus WCMComStatus
        {
            set
            {
                _Msg[1] = (byte)((_Msg[1] & 0xBF) | (byte)((byte)value << 6));
            }
            get
            {
                return (EnumOnlineStatus)((_Msg[1] & 0x40) >> 6);
                
            }
        }

        public EnumOnlineStatus FILACComStatus
        {
            set
            {
                _Msg[1] = (byte)((_Msg[1] & 0xDF) | (byte)((byte)value << 5));
            }
            get
            {
                return (EnumOnlineStatus)((_Msg[1] & 0x20) >> 5);

            }
        }

        public EnumOnlineStatus LCDComStatus
        {
            set
            {
                _Msg[1] = (byte)((_Msg[1] & 0xEF) | (byte)((byte)value << 4));
            }
            get
            {
                return (EnumOnlineStatus)((_Msg[1] & 0x10) >> 4);

            }
        }

        public EnumOnlineStatus SpO2ComStatus
        {
            set
            {
                _Msg[1] = (byte)((_Msg[1] & 0xF7) | (byte)((byte)value << 3));
            }
            get
            {
                return (EnumOnlineStatus)((_Msg[1] & 0x08) >> 3);

            }
        }

        /// <summary>
        /// Unlike the other link flags, this one sits in byte 25 bit 2. It shares that byte with
        /// FilacProbeType in bits 1 and 0.
        /// </summary>
        public EnumOnlineStatus TympanicComStatus
        {
            set
            {
                _Msg[25] = (byte)((_Msg[25] & 0xFB) | ((byte)value << 2));
            }
            get
            {
                return (EnumOnlineStatus)((_Msg[25] & 0x04) >> 2);
            }
        }

        /// <summary>
        /// BitOperator is given byte 1 with the arguments 0 and 3, beside the five online flags in
        /// bits 7 to 3.
        /// </summary>
        public EnumDeviceMeasurementStatus DeviceMeasurementStatus
        {
            set
            {
                _Msg[1] = BitOperator.SetBits<EnumDeviceMeasurementStatus>(_Msg[1], value, 0, 3);
            }
            get
            {
                return BitOperator.GetBits<EnumDeviceMeasurementStatus>(_Msg[1], 0, 3);
            }
        }

		/// <summary>
		/// NIBPStatus and NIBPStatus1 read and write the same byte 2, one as a raw int and one as
		/// EnumNIBPStatus, so setting either changes both. The int setter keeps only the low 8
		/// bits, so 256 is stored as 0.
		/// </summary>
		public int NIBPStatus
        {
            set
            {
                _Msg[2] = (byte)value;
            }
            get
            {
                return _Msg[2];
            }
        }
        public EnumNIBPStatus NIBPStatus1
        {
			set
			{
				_Msg[2] = (byte)value;
			}
			get
			{
				return (EnumNIBPStatus)_Msg[2];
			}
        }
		
        /// <summary>
        /// Bytes 3 and 4 hold a 16-bit big-endian value. ANDing with 0xFFFFFF00 clears byte 3
        /// entirely, so it ends up holding only value &gt;&gt; 8. Example: 300 writes 1 and 44,
        /// which read back as (1 &lt;&lt; 8) + 44 = 300.
        /// </summary>
        public int Systolic
        {
            set
            {
                _Msg[3] = (byte)(_Msg[3] & 0xFFFFFF00 | ((byte)(value >> 8) & 0xFF));
                _Msg[4] = (byte)(value & 0xFF);
            }
            get
            {
                return ((_Msg[3] & 0xFF) << 8) + _Msg[4];
            }
        }
        /// <summary>
        /// Diastolic and MAP are single bytes, so only 0 to 255 round-trips.
        /// </summary>
        public int Diastolic
        {
            set
            {
                _Msg[5] = (byte)value;
            }
            get
            {
                return _Msg[5];
            }
        }
        public int MAP
        {
            set
            {
                _Msg[6] = (byte)value;
            }
            get
            {
                return _Msg[6];
            }
        }

        /// <summary>
        /// Byte 7 holds: bit 7 off-patient, bit 6 connected, bits 5 and 4 pulse search, bits 3 and
        /// 2 interference. No property here touches bits 1 and 0.
        /// </summary>
        public bool SpO2SensorOffPatient
        {
            set
            {
                _Msg[7] = (byte)(_Msg[7] & 0x7F | (value ? 0x80 : 0x00));
            }
            get
            {
                return (_Msg[7] & 0x80) != 0;
            }
        }

        public bool SpO2SensorConnected
        {
            set
            {
                _Msg[7] = (byte)(_Msg[7] & 0xBF | (value ? 0x40 : 0x00));
            }
            get
            {
                return (_Msg[7] & 0x40) != 0;
            }
        }

        public EnumSpO2PulseSearch SpO2PulseSearch
        {
            set
            {
                // Masking with 0xCF clears bits 5 and 4 before the two-bit enum is shifted into
                // them.
                _Msg[7] = (byte)(_Msg[7] & 0xCF | ((int)value << 4));
            }
            get
            {
                return (EnumSpO2PulseSearch)((_Msg[7] & 0x30) >> 4);
            }
        }

        public EnumSpO2Interference SpO2Interference
        {
            set
            {
                _Msg[7] = (byte)(_Msg[7] & 0xF3 | ((int)value << 2));
            }
            get
            {
                return (EnumSpO2Interference)((_Msg[7] & 0x0C) >> 2);
            }
        }
        public byte SpO2
        {
            set
            {
                _Msg[8] = value;
            }
            get
            {
                return _Msg[8];
            }
        }
        /// <summary>
        /// Bit 7 of byte 9 is the heart rate source, so HeartRate uses only bits 6 to 0 of that
        /// byte.
        /// </summary>
        public EnumHeartRateSource HeartRateSource
        {
            set
            {
                _Msg[9] = (byte)(_Msg[9] & 0x7F | ((int)value << 7));
            }
            get
            {
                return (EnumHeartRateSource)((_Msg[9] & 0x80) >> 7);
            }
        }
        public int HeartRate
        {
            set
            {
                // Heart rate is 15 bits: the high seven sit in byte 9 beside the source bit and
                // the low eight in byte 10, so 0 to 32767 round-trips. Example: 72 leaves byte 9's
                // low bits at 0 and writes 72 to byte 10.
                _Msg[9] = (byte)(_Msg[9] & 0x80 | (value >> 8));
                _Msg[10] = (byte)(value & 0xFF);
            }
            get
            {
                return ((_Msg[9] & 0x7F) << 8) + _Msg[10];
            }
        }
        /// <summary>
        /// Byte 11 packs three fields: site in bits 7 to 5, measurement status in bits 4 and 3, and
        /// the high three bits of the temperature in bits 2 to 0.
        /// </summary>
        public EnumTemperatureSite TemperatureSite
        {
            set
            {
                _Msg[11] = (byte)(_Msg[11] & 0x1F | ((int)value << 5));
            }
            get
            {
                return (EnumTemperatureSite)((_Msg[11] & 0xE0) >> 5);
            }
        }
        public EnumTemperatureMeasurementStatus TemperatureMeasurementStatus
        {
            set
            {
                _Msg[11] = (byte)(_Msg[11] & 0xE7 | ((int)value << 3));
            }
            get
            {
                return (EnumTemperatureMeasurementStatus)((_Msg[11] & 0x18) >> 3);
            }
        }
        public float TemperatureValue
        {
            set
            {
                // Temperature is stored in tenths as 11 bits across bytes 11 and 12, so 0 to 204.7
                // fits. Example: 37.5 becomes 375 = 0x177, so bits 2 to 0 of byte 11 get 1 and
                // byte 12 gets 0x77; it reads back as (256 + 119) / 10 = 37.5. The cast to int
                // drops anything below a tenth.
                _Msg[11] = (byte)(_Msg[11] & 0xF8 | ((int)(value * 10) >> 8));
                _Msg[12] = (byte)((int)(value * 10) & 0xFF);
            }
            get
            {
                return (((_Msg[11] & 0x07) << 8) + _Msg[12])/10.0F;
            }
        }
        /// <summary>
        /// Byte 13 splits into the weight status in bits 7 and 6 and the high six bits of the
        /// weight.
        /// </summary>
        public EnumWeightMeasurementStatus WeightMeasurementStatus
        {
            set
            {
                _Msg[13] = (byte)(_Msg[13] & 0x3F | ((int)value << 6));
            }
            get
            {
                return (EnumWeightMeasurementStatus)((_Msg[13] & 0xC0) >> 6);
            }
        }
        public float WeightValue
        {
            set
            {
                // Weight is stored in tenths as 14 bits, so 0 to 1638.3 fits. Example: 150.5
                // becomes 1505 = 0x5E1, giving byte 13 low bits 5 and byte 14 0xE1; it reads back
                // as 5 * 256 + 225 = 1505, then /10 = 150.5.
                _Msg[13] = (byte)(_Msg[13] & 0xC0 | ((int)(value * 10) >> 8));
                _Msg[14] = (byte)((int)(value * 10) & 0xFF);
            }
            get
            {
                return (((_Msg[13] & 0x3F) << 8) + _Msg[14]) / 10.0F;
            }
        }

        public float HeightValue
        {
            set
            {
                // Height is stored in hundredths as a 32-bit big-endian value over bytes 15 to 18.
                // Example: 170.25 becomes 17025 = 0x4281, written as 0, 0, 0x42, 0x81.
                _Msg[15] = (byte)((int)(value * 100) >> 24);
                _Msg[16] = (byte)((int)(value * 100) >> 16);
                _Msg[17] = (byte)((int)(value * 100) >> 8);
                _Msg[18] = (byte)((int)(value * 100) & 0xFF);
            }
            get
            {
                return ((_Msg[15] << 24) + (_Msg[16] << 16) + (_Msg[17] << 8) + _Msg[18]) / 100.0F;
            }
        }
        public float BMIValue
        {
            set
            {
                // ANDing with 0x00 discards the old byte 19, so BMI fully owns bytes 19 and 20 as
                // a 16-bit value in tenths. Example: 24.5 is written as 0 and 245.
                _Msg[19] = (byte)(_Msg[19] & 0x00 | ((int)(value * 10) >> 8) & 0xFF);
                _Msg[20] = (byte)((int)(value * 10) & 0xFF);
            }
            get
            {
                return (((_Msg[19] & 0xFF) << 8) + _Msg[20]) / 10.0F;
            }
        }

        /// <summary>
        /// Byte 21 bits 6 down to 0 hold the alarm flags for temperature, PI, pulse rate, SpO2,
        /// MAP, diastolic and systolic. No property touches bit 7.
        /// </summary>
        public bool TemperatureAlarmOn
        {
            set
            {
                _Msg[21] = (byte)(_Msg[21] & 0xBF | (value ? 0x40 : 0x00));
            }
            get
            {
                return (_Msg[21] & 0x40) != 0;
            }
        }

        public bool PIAlarmOn
        {
            set
            {
                _Msg[21] = (byte)(_Msg[21] & 0xDF | (value ? 0x20 : 0x00));
            }
            get
            {
                return (_Msg[21] & 0x20) != 0;
            }
        }

        public bool PulseRateAlarmOn
        {
            set
            {
                _Msg[21] = (byte)(_Msg[21] & 0xEF | (value ? 0x10 : 0x00));
            }
            get
            {
                return (_Msg[21] & 0x10) != 0;
            }
        }

        public bool SpO2AlarmOn
        {
            set
            {
                _Msg[21] = (byte)(_Msg[21] & 0xF7 | (value ? 0x08 : 0x00));
            }
            get
            {
                return (_Msg[21] & 0x08) != 0;
            }
        }

        public bool NIBPMAPAlarmOn
        {
            set
            {
                _Msg[21] = (byte)(_Msg[21] & 0xFB | (value ? 0x04 : 0x00));
            }
            get
            {
                return (_Msg[21] & 0x04) != 0;
            }
        }

        public bool NIBPDiastolicAlarmOn
        {
            set
            {
                _Msg[21] = (byte)(_Msg[21] & 0xFD | (value ? 0x02 : 0x00));
            }
            get
            {
                return (_Msg[21] & 0x02) != 0;
            }
        }

        public bool NIBPSystolicAlarmOn
        {
            set
            {
                _Msg[21] = (byte)(_Msg[21] & 0xFE | (value ? 0x01 : 0x00));
            }
            get
            {
                return (_Msg[21] & 0x01) != 0;
            }
        }
        /// <summary>
        /// Byte 22 carries the device capabilities in bits 7 to 3 and the SpO2 type in bits 1 and
        /// 0. No property here touches bit 2.
        /// </summary>
        public bool DeviceHasMonitoring
        {
            set
            {
                _Msg[22] = (byte)((_Msg[22] & 0x7F) | (value ? 0x80 : 0x00));
            }
            get
            {
                return (_Msg[22] & 0x80) != 0;
            }
        }

        public bool DeviceHasAlarms
        {
            set
            {
                _Msg[22] = (byte)((_Msg[22] & 0xBF) | (value ? 0x40 : 0x00));
            }
            get
            {
                return (_Msg[22] & 0x40) != 0;
            }
        }

        public bool DeviceAllowsTympanic
        {
            set
            {
                _Msg[22] = (byte)((_Msg[22] & 0xDF) | (value ? 0x20 : 0x00));
            }
            get
            {
                return (_Msg[22] & 0x20) != 0;
            }
        }

        public bool DeviceHasWireless
        {
            set
            {
                _Msg[22] = (byte)((_Msg[22] & 0xEF) | (value ? 0x10 : 0x00));
            }
            get
            {
                return (_Msg[22] & 0x10) != 0;
            }
        }

        public bool DeviceHasFilac
        {
            set
            {
                _Msg[22] = (byte)((_Msg[22] & 0xF7) | (value ? 0x08 : 0x00));
            }
            get
            {
                return (_Msg[22] & 0x08) != 0;
            }
        }

        public EnumSpO2Type SpO2Type
        {
            set
            {
                _Msg[22] = (byte)((_Msg[22] & 0xFC) | (byte)value);
            }
            get
            {
                return (EnumSpO2Type)(_Msg[22] & 0x03);
            }
        }

        /// <summary>
        /// Perfusion index is one byte in tenths: 2.5 is stored as 25 and read back through decimal
        /// division as 2.5. The conversion to byte truncates toward zero, and a product outside 0
        /// to 255 raises an OverflowException from the decimal cast.
        /// </summary>
        public decimal PerfusionIndex
        {
            set
            {
                _Msg[23] = (byte)((value) * 10);
            }
            get
            {
                return Convert.ToDecimal(_Msg[23]) / 10;
            }
        }
         
        /// <summary>
        /// BatteryConnectionStatus, PCConnectionStatus and WCMStatus all share byte 24 through
        /// BitOperator, with the arguments (6, 1), (4, 1) and (0, 3). The bool getters compare the
        /// result with 1.
        /// </summary>
        public bool BatteryConnectionStatus
        {
            set
            {
                _Msg[24] = BitOperator.SetBits<int>(_Msg[24], value ? 1 : 0, 6, 1);
            }
            get
            {
                return BitOperator.GetBits<int>(_Msg[24], 6, 1) == 1 ? true : false;
            }
        }
        public bool PCConnectionStatus
        {
            set
            {
                _Msg[24] = BitOperator.SetBits<int>(_Msg[24], value ? 1 : 0, 4, 1);
            }
            get
            {
                return BitOperator.GetBits<int>(_Msg[24], 4, 1) == 1 ? true : false;
            }
        }
        public int WCMStatus
        {
            set
            {
                _Msg[24] = BitOperator.SetBits<int>(_Msg[24], value, 0, 3);
            }
            get
            {
                return BitOperator.GetBits<int>(_Msg[24], 0, 3);
            }
        }


        public EnumFilacProbeType FilacProbeType
        {
            set
            {
                _Msg[25] = (byte)((_Msg[25] & 0xFC) | (int)value);
            }
            get
            {
                return (EnumFilacProbeType)(_Msg[25] & 0x03);
            }
        }

        /// <summary>
        /// BatteryState and BatteryPercent both rewrite byte 26 through BitOperator, passing 7 and
        /// 1 here and 0 and 7 in BatteryPercent.
        /// </summary>
        public EnumBatteryState BatteryState
        {
            set
            {
                _Msg[26] = BitOperator.SetBits<EnumBatteryState>(_Msg[26], value, 0x07, 1);
            }
            get
            {
                return BitOperator.GetBits<EnumBatteryState>(_Msg[26], 0x07, 1);
            }
        }

        public int BatteryPercent
        {
            set
            {
                _Msg[26] = BitOperator.SetBits(_Msg[26], value, 0, 7);
            }
            get
            {
                return BitOperator.GetBits(_Msg[26], 0, 7);
            }
        }



        /// <summary>
        /// Request has no fields: the single byte 's' asks for a status message.
        /// </summary>
        public class Request : VitalsMessage
        {
            public override string Name
            {
                get
                {
                    return "Status Request";
                }
            }
            public Request(byte[] msg) : base(msg) { }
            public Request() : base(new byte[1]) { _Msg[0] = (byte)'s'; }
        }
	}
}
