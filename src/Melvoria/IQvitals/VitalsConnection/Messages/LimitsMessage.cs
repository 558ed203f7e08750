/*
 * Maps a 31-byte alarm-limits frame onto typed properties, with a nested two-byte Request that
 * asks for one limit set. Byte 0 is the command code and bit 0 of byte 1 selects adult or
 * pediatric limits. Bytes 2 to 23 each hold one whole-byte limit, bytes 24 and 25 a 16-bit
 * inflation limit, byte 26 a one-byte inflation limit, and bytes 27 to 30 PI limits in tenths.
 * Every property reads and writes straight into the shared _Msg buffer, so a received frame must
 * be long enough for each property used.
 */
using System;

namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class LimitsMessage:VitalsMessage
    {
        public override string Name { get { return "Limits Message"; } }

        public class Request : VitalsMessage
        {
            public override string Name { get { return "Limits Request"; } }
            public Request(byte[] msg) : base(msg) {}
            /// <summary>
            /// The constructor writes the whole limit type into byte 1, while the LimitType
            /// property below reads and writes only bit 0 of it.
            /// </summary>
            public Request(EnumLimitType limitType = EnumLimitType.ADULT) : base(new byte[2])
            {
                _Msg[0] = 0x6c;
                _Msg[1] = (byte)limitType; 
            }
            public EnumLimitType LimitType
            {
                get { return GetBits<EnumLimitType>(_Msg[1], 0, 1); }
                set { _Msg[1] = SetBits<EnumLimitType>(_Msg[1], value, 0, 1); }
            }
        }

        /// <summary>
        /// ADULT and PEDIATRIC are the only two values, matching the single bit that LimitType
        /// reads.
        /// </summary>
        public enum EnumLimitType{ADULT=0x00,PEDIATRIC=0x01}

        public EnumLimitType LimitType
        {
            get { return GetBits<EnumLimitType>(_Msg[1], 0, 1); }
            set { _Msg[1] = SetBits<EnumLimitType>(_Msg[1], value, 0, 1); }
        }
        /// <summary>
        /// Every whole-byte limit from here through TemperatureAlarmLowLimit uses a field at offset
        /// 0 with width 8, so it covers the full byte, and an int above 255 cannot be represented
        /// in it.
        /// </summary>
        public Int32 SystolicAlarmHighUpperLimit
        {
            get { return GetBits(_Msg[2], 0, 8); }
            set { _Msg[2] = SetBits(_Msg[2], value, 0,8); }
        }
        public Int32 SystolicAlarmHighLowerLimit
        {
            get { return GetBits(_Msg[3], 0, 8); }
            set { _Msg[3] = SetBits(_Msg[3], value, 0, 8); }
        }
        public Int32 SystolicAlarmLowUpperLimit
        {
            get { return GetBits(_Msg[4], 0, 8); }
            set { _Msg[4] = SetBits(_Msg[4], value, 0, 8); }
        }
        public Int32 SystolicAlarmLowLowerLimit
        {
            get { return GetBits(_Msg[5], 0, 8); }
            set { _Msg[5] = SetBits(_Msg[5], value, 0, 8); }
        }
        public Int32 DiastolicAlarmHighUpperLimit
        {
            get { return GetBits(_Msg[6], 0, 8); }
            set { _Msg[6] = SetBits(_Msg[6], value, 0, 8); }
        }
        public Int32 DiastolicAlarmHighLowerLimit
        {
            get { return GetBits(_Msg[7], 0, 8); }
            set { _Msg[7] = SetBits(_Msg[7], value, 0, 8); }
        }
        public Int32 DiastolicAlarmLowUpperLimit
        {
            get { return GetBits(_Msg[8], 0, 8); }
            set { _Msg[8] = SetBits(_Msg[8], value, 0, 8); }
        }
        public Int32 DiastolicAlarmLowLowerLimit
        {
            get { return GetBits(_Msg[9], 0, 8); }
            set { _Msg[9] = SetBits(_Msg[9], value, 0, 8); }
        }
        public Int32 MapHighUpperLimit
        {
            get { return GetBits(_Msg[10], 0, 8); }
            set { _Msg[10] = SetBits(_Msg[10], value, 0, 8); }
        }
        public Int32 MapHighLowerLimit
        {
            get { return GetBits(_Msg[11], 0, 8); }
            set { _Msg[11] = SetBits(_Msg[11], value, 0, 8); }
        }
        public Int32 MapLowUpperLimit
        {
            get { return GetBits(_Msg[12], 0, 8); }
            set { _Msg[12] = SetBits(_Msg[12], value, 0, 8); }
        }
        public Int32 MapLowLowerLimit
        {
            get { return GetBits(_Msg[13], 0, 8); }
            set { _Msg[13] = SetBits(_Msg[13], value, 0, 8); }
        }
        public Int32 PulseRateAlarmHighUpperLimit
        {
            get { return GetBits(_Msg[14], 0, 8); }
            set { _Msg[14] = SetBits(_Msg[14], value, 0, 8); }
        }
        public Int32 PulseRateAlarmHighLowerLimit
        {
            get { return GetBits(_Msg[15], 0, 8); }
            set { _Msg[15] = SetBits(_Msg[15], value, 0, 8); }
        }
        public Int32 PulseRateAlarmLowUpperLimit
        {
            get { return GetBits(_Msg[16], 0, 8); }
            set { _Msg[16] = SetBits(_Msg[16], value, 0, 8); }
        }
        public Int32 PulseRateAlarmLowLowerLimit
        {
            get { return GetBits(_Msg[17], 0, 8); }
            set { _Msg[17] = SetBits(_Msg[17], value, 0, 8); }
        }
        public Int32 SpO2AlarmHighUpperLimit
        {
            get { return GetBits(_Msg[18], 0, 8); }
            set { _Msg[18] = SetBits(_Msg[18], value, 0, 8); }
        }
        public Int32 SpO2AlarmHighLowerLimit
        {
            get { return GetBits(_Msg[19], 0, 8); }
            set { _Msg[19] = SetBits(_Msg[19], value, 0, 8); }
        }
        public Int32 SpO2AlarmLowUpperLimit
        {
            get { return GetBits(_Msg[20], 0, 8); }
            set { _Msg[20] = SetBits(_Msg[20], value, 0, 8); }
        }
        public Int32 SpO2AlarmLowLowerLimit
        {
            get { return GetBits(_Msg[21], 0, 8); }
            set { _Msg[21] = SetBits(_Msg[21], value, 0, 8); }
        }
        public Int32 TemperatureAlarmHighLimit
        {
            get { return GetBits(_Msg[22], 0, 8); }
            set { _Msg[22] = SetBits(_Msg[22], value, 0, 8); }
        }

        public Int32 TemperatureAlarmLowLimit
        {
            get { return GetBits(_Msg[23], 0, 8); }
            set { _Msg[23] = SetBits(_Msg[23], value, 0, 8); }
        }

        /// <summary>
        /// The inflation high limit spans two bytes with the high byte first: 300 is written as
        /// 0x01 into byte 24 and 0x2C into byte 25, and the getter rebuilds (1 &lt;&lt; 8) + 44 =
        /// 300.
        /// </summary>
        public Int32 InflationHighLimit
        {
            get { return ((_Msg[24]&0xFF)<<8)+(_Msg[25]); }
            set 
            {
                _Msg[25] = (byte)(value & 0x00FF);
                // Shifting right by eight keeps the upper byte, and the byte cast drops any bits
                // above 16.
                _Msg[24] = (byte)(value >> 0x0008);
            }
        }

        public Int32 InflationLowLimit
        {
            get { return GetBits(_Msg[26], 0, 8); }
            set { _Msg[26] = SetBits(_Msg[26], value, 0, 8); }
        }
        /// <summary>
        /// PI limits are stored as tenths in one byte: reading 25 gives 2.5, and setting 2.57
        /// multiplies to 25.7, which the int cast truncates to 25, so precision beyond one decimal
        /// is lost.
        /// </summary>
        public decimal PIAlarmHighThresholdUpperLimit
        {
            get { return ((decimal)GetBits(_Msg[27], 0, 8))/10; }
            set { _Msg[27] = SetBits(_Msg[27], (int)(value*10), 0, 8); }
        }
        public decimal PIAlarmHighThresholdLowerLimit
        {
            get { return ((decimal)GetBits(_Msg[28], 0, 8))/10; }
            set { _Msg[28] = SetBits(_Msg[28], (int)(value*10), 0, 8); }
        }
        public decimal PIAlarmLowUpperLimit
        {
            get { return ((decimal)GetBits(_Msg[29], 0, 8))/10; }
            set { _Msg[29] = SetBits(_Msg[29], (int)(value*10), 0, 8); }
        }
        public decimal PIAlarmLowLowerLimit
        {
            get { return ((decimal)GetBits(_Msg[30], 0, 8))/10; }
            set { _Msg[30] = SetBits(_Msg[30], (int)(value*10), 0, 8); }
        }

        /// <summary>
        /// Wraps a received frame as given, with no length check here, so a property whose byte
        /// lies past the array's end throws IndexOutOfRangeException.
        /// </summary>
        public LimitsMessage(byte[] msg) :base(msg)
        {
        }

        /// <summary>
        /// A new frame is all zeros apart from the command code, so LimitType starts as ADULT and
        /// every limit reads 0 until it is set.
        /// </summary>
        public LimitsMessage() : base(new byte[31])
        {
            _Msg[0] = 0x4C;
        }
    }
}
