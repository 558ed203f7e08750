/*
 * Lays out the 21-byte alarm settings message, which has code 0x41. Byte 1 packs five flags:
 * alarms feature, SpO2 SIQ alerts, threshold display, default mode and current mode. Bytes 2 to 20
 * hold the thresholds and the SpO2 delay. Some thresholds are 16-bit big-endian pairs, some are
 * single bytes, and the PI thresholds are stored in tenths. The nested Request asks for the
 * settings of one alarm mode.
 */
using System;

namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class AlarmSettingsMessage : VitalsMessage
    {
        #region Type Definitions
        public enum AlarmModeEnum : int
        {
            Adult,
            Pediatric
        }
        public enum DisableEnableStatus : int
        {
            Disable,
            Enable
        }
        #endregion

        #region Properties
        public override string Name { get { return "Alarm Settings"; } }

        /// <summary>
        /// The five flags in byte 1 use offsets 4, 3, 2, 1 and 0. Each setter reads and rewrites
        /// the shared byte, so the other flags are kept.
        /// </summary>
        public bool AlarmsFeature
        {
            get { return BitOperator.GetBits(_Msg[1], 4, 1) == 1? true: false; }
            set { _Msg[1] = BitOperator.SetBits(_Msg[1], (value ? 1 : 0), 4, 1); }
        }
        public bool SpO2SIQAlertsFeature
        {
            get { return BitOperator.GetBits(_Msg[1], 3, 1) == 1; }
            set { _Msg[1] = BitOperator.SetBits(_Msg[1], (value ? 1 : 0), 3, 1); }
        }
        public bool DisplayAlarmThresholds
        {
            get { return BitOperator.GetBits(_Msg[1], 2, 1) == 1; }
            set { _Msg[1] = BitOperator.SetBits(_Msg[1], (value ? 1 : 0), 2, 1); }
        }

        public AlarmModeEnum DefaultAlarmMode
        {
            get { return BitOperator.GetBits<AlarmModeEnum>(_Msg[1], 1, 1); }
            set { _Msg[1] = BitOperator.SetBits<AlarmModeEnum>(_Msg[1], value, 1, 1); }
        }

        public AlarmModeEnum AlarmMode
        {
            get { return BitOperator.GetBits<AlarmModeEnum>(_Msg[1], 0, 1); }
            set { _Msg[1] = BitOperator.SetBits<AlarmModeEnum>(_Msg[1], value, 0, 1); }
        }

        public int SystolicAlarmHighThreshold
        {
            // Big-endian pair: the high byte is in _Msg[2] and the low byte in _Msg[3]. For
            // example, 300 is stored as 0x01 and 0x2C, and 0x01 << 8 plus 0x2C reads back as 300.
            // The pulse rate thresholds at bytes 10 to 13 use the same layout.
            get { return (((_Msg[2] & 0xFF) << 8) + _Msg[3]); }
            set { _Msg[3] = (byte)(value & 0xFF); _Msg[2] = (byte)(value >> 8); }
        }
        public int SystolicAlarmLowThreshold
        {
            get { return (((_Msg[4] & 0xFF) << 8) + _Msg[5]); }
            set { _Msg[5] = (byte)(value & 0xFF); _Msg[4] = (byte)(value >> 8); }
        }
        public int DiastolicAlarmHighThreshold
        {
            // The diastolic, MAP, SpO2 and temperature thresholds each occupy a single byte. The
            // setter casts without a range check, so a value of 256 or more wraps; 256, for
            // instance, is stored as 0.
            get { return (_Msg[6]); }
            set { _Msg[6] = (byte)value; }
        }
        public int DiastolicAlarmLowThreshold
        {
            get { return (_Msg[7]); }
            set { _Msg[7] = (byte)value; }
        }
        public int MAPAlarmHighThreshold
        {
            get { return (_Msg[8]); }
            set { _Msg[8] = (byte)value; }
        }
        public int MAPAlarmLowThreshold
        {
            get { return (_Msg[9]); }
            set { _Msg[9] = (byte)value; }
        }
        public int PulseRateAlarmHighThreshold
        {
            get { return (((_Msg[10] & 0xFF) << 8) + _Msg[11]); }
            set { _Msg[11] = (byte)(value & 0xFF); _Msg[10] = (byte)(value >> 8); }
        }
        public int PulseRateAlarmLowThreshold
        {
            get { return (((_Msg[12] & 0xFF) << 8) + _Msg[13]); }
            set { _Msg[13] = (byte)(value & 0xFF); _Msg[12] = (byte)(value >> 8); }
        }
        public int SpO2AlarmHighThreshold
        {
            get { return (_Msg[14]); }
            set { _Msg[14] = (byte)value; }
        }
        public int SpO2AlarmLowThreshold
        {
            get { return (_Msg[15]); }
            set { _Msg[15] = (byte)value; }
        }
        public int TemperatureAlarmHighThreshold
        {
            get { return (_Msg[16]); }
            set { _Msg[16] = (byte)value; }
        }
        public int TemperatureAlarmLowThreshold
        {
            get { return (_Msg[17]); }
            set { _Msg[17] = (byte)value; }
        }
        public decimal PIAlarmHighThreshold
        {
            // PI thresholds are kept in tenths, so the byte 25 reads as 2.5 and the largest value
            // a byte can hold is 25.5.
            get { return (decimal)(_Msg[18]) / 10; }
            // Convert.ToInt32 on a decimal rounds half to even, so 0.25 becomes 2.5 after scaling
            // and is stored as 2, which reads back as 0.2.
            set { _Msg[18] = (byte)Convert.ToInt32(value * 10); }
        }
        public decimal PIAlarmLowThreshold
        {
            get { return (decimal)(_Msg[19]) / 10; }
            set { _Msg[19] = (byte)Convert.ToInt32(value * 10); }
        }
        public int SpO2AlarmDelayTime
        {
            get { return (_Msg[20]); }
            set { _Msg[20] = (byte)value; }
        }

        /// <summary>
        /// True when the default-mode bit matches the current-mode bit.
        /// </summary>
        public bool IsDefaultMode
        {
            get
            {
                return DefaultAlarmMode == AlarmMode;
            }
            // Setting true copies the current mode into the default bit. Setting false stores the
            // opposite mode, so a current mode of Adult makes the default Pediatric.
            set
            {
                if (value)
                {
                    DefaultAlarmMode = AlarmMode;
                }
                else
                {
                    if (AlarmMode == AlarmModeEnum.Adult)
                    {
                        DefaultAlarmMode = AlarmModeEnum.Pediatric;
                    }
                    else
                    {
                        DefaultAlarmMode = AlarmModeEnum.Adult;
                    }
                }
            }
        }
        #endregion
        #region Constructor
        public AlarmSettingsMessage(byte[] msg) : base(msg) { }
        public AlarmSettingsMessage()
            : base(new byte[21])
        {
            _Msg[0] = 0x41;
        }
        #endregion
        public class Request : VitalsMessage
        {
            public override string Name { get { return "Alarm Settings Request"; } }

            public Request(byte[] msg) : base(msg) { }
            /// <summary>
            /// Builds the two-byte request with code 0x61, writing the whole alarm mode value into
            /// byte 1. The AlarmMode property below reads and writes only offset 0 of that byte.
            /// </summary>
            public Request(AlarmModeEnum alarmMode = AlarmModeEnum.Adult)
                : base(new byte[2])
            {
                _Msg[0] = 0x61;
                _Msg[1] = (byte)alarmMode;
            }
            public AlarmModeEnum AlarmMode
            {
                get
                { return BitOperator.GetBits<AlarmModeEnum>(_Msg[1], 0, 1); }
                set
                { _Msg[1] = BitOperator.SetBits<AlarmModeEnum>(_Msg[1], value, 0, 1); }
            }
        }
    }
}
