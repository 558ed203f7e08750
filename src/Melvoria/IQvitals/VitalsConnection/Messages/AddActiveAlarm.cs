/*
 * Lays out the 34-byte message that adds an active alarm. Byte 0 holds the code 0x3e, byte 1 the
 * alarm number, and byte 2 packs the display line index, priority and audible flag. Bytes 3 to 33
 * hold up to 31 single-byte text characters.
 */
using System;
using System.Text;

namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class AddActiveAlarm : VitalsMessage
    {
        #region Type Definitions
        public enum AlarmPriorityEnum
        {
            WARNING = 0,
            LOW = 1,
            MEDIUM = 2,
            HIGH = 3
        }
        #endregion

        #region Properties
        public override string Name { get { return "Add Active Alarm Message"; } }
        public int AlarmNumber { get { return _Msg[1]; } set { _Msg[1] = (byte)value; } }
        /// <summary>
        /// Byte 2 is shared by this property, AlarmPriority and IsAudible, which use offsets 0, 2
        /// and 4. Each setter passes the current byte into SetBits and stores the result, so
        /// writing one field goes through the byte that already holds the other two.
        /// </summary>
        public int AlarmTextDisplayLineIndex { get { return BitOperator.GetBits(_Msg[2], 0, 1); } set { _Msg[2] = BitOperator.SetBits(_Msg[2], value, 0, 1); } }
        /// <summary>
        /// Decodes all 31 text bytes (indices 3 to 33) from code page 28591 into a string. Zero
        /// padding is not trimmed, so a short text comes back followed by '\0' characters.
        /// </summary>
        public string ActiveAlarmText { get { return Encoding.Unicode.GetString(Encoding.Convert(Encoding.GetEncoding(28591), Encoding.Unicode, _Msg, 3, 31)); }
                                        // Each character is cast to a byte, which keeps only its
                                        // low 8 bits. Text shorter than 31 characters is padded
                                        // with zeros, and anything past 31 characters is dropped.
                                        set { for (int i = 3; i <= 33; i++) { _Msg[i] = (byte)(i - 3 < value.Length ? value[i - 3] : 0); } } }
        public AlarmPriorityEnum AlarmPriority { get { return BitOperator.GetBits<AlarmPriorityEnum>(_Msg[2], 2, 2); } set { _Msg[2] = BitOperator.SetBits<AlarmPriorityEnum>(_Msg[2], value, 2, 2); } }
        public bool IsAudible { get { return (BitOperator.GetBits(_Msg[2], 4, 1) == 1); } set { _Msg[2] = BitOperator.SetBits(_Msg[2], (value ? 1 : 0), 4, 1); } }
        public AddActiveAlarm(byte[] msg) : base(msg) { }
        #endregion

        #region Constructor
        public AddActiveAlarm()
            : base(new byte[34])
        {
            _Msg[0] = 0x3e;
        }
        #endregion
    }
}
