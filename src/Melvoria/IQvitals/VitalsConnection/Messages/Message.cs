/*
 * Wraps device messages as byte arrays whose first byte is the type code, with subclasses that
 * read and write their fields directly inside that one array. Make looks at the first byte of
 * received data and returns the matching typed wrapper, or a plain VitalsMessage for codes it does
 * not list. The constructor keeps the caller's array and the implicit conversion hands back that
 * same array, so property setters change the bytes that are later sent, and outside writes show up
 * in the properties. The weight, height and record classes pack several fields into byte 1 through
 * BitOperator, so each field's position must stay distinct.
 */
using System;
using System.Linq;
using System.Text;

using System.ComponentModel;
using System.Globalization;

namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class VitalsMessage
    {
        /// <summary>
        /// Holds the whole message, type code included; fields are indexed from 1 and no length is
        /// checked, so reading a field past the array's end throws IndexOutOfRangeException.
        /// </summary>
        protected byte[] _Msg;

        /// <summary> Message type value (first byte of the message data). </summary>
        public byte MessageType
        {
            // Throws IndexOutOfRangeException on an empty array; Make returns null for empty input
            // before any wrapper is built.
            get { return _Msg[0]; }
            set { _Msg[0] = value; }
        }

        /// <summary> Message data byte array. </summary>
        [Browsable(false)]
        public byte[] Bytes { get { return _Msg; } }

        /// <summary> Message name. Derived classes modify this. </summary>
        public virtual string Name { get { return "Unknown"; } }

        /// <summary>
        /// Codes of the messages the host sends; each is the first byte of the class that carries
        /// it, which is what the monitor (and DemoConnection) switches on.
        /// </summary>
        public static class TransmitDataType
        {
            public const byte GET_ALARM_SETTINGS = 0x61;
            public const byte SET_ALARM_SETTINGS = 0x41;
            public const byte GET_BP_INTERVAL = 0x69;
            public const byte SET_BP_INTERVAL = 0x49;
            public const byte GET_DEVICE_STATUS = 0x73;
            public const byte SET_DEVICE_STATUS = 0x53;
            public const byte GET_GENERAL_SETTINGS = 0x67;
            public const byte SET_GENERAL_SETTINGS = 0x47;
            public const byte GET_NIBP_SETTINGS = 0x6E;
            public const byte SET_NIBP_SETTINGS = 0x4E;
            public const byte GET_SPO2_SETTINGS = 0x6F;
            public const byte SET_SPO2_SETTINGS = 0x4F;
            public const byte GET_TEMP_SETTINGS = 0x68;
            public const byte SET_TEMP_SETTINGS = 0x48;
            public const byte GET_WEIGHT_HEIGHT_SETTING = WeightHeightSettingMessage.Request.CODE;
            public const byte SET_WEIGHT_HEIGHT_SETTING = WeightHeightSettingMessage.CODE;
            public const byte GET_LIMITS = 0x6C;
            public const byte GET_VERSION_NUMBER = 0x76;
            public const byte SET_NIBP_MODE = 0x44;
            public const byte TAKE_BP_MEASURMENT = 0x62;
            public const byte ABORT_BP_MEASUREMENT = 0x70;
            public const byte TRANSMIT_GET_MONITOR_DATA = 0x78;
            public const byte SET_ALARM_SILENCE_MODE = 0x51;
            public const byte SET_ALARM_MODE = 0x46;
            public const byte SET_NIBP_SESSION_INFO = 0x43;
            public const byte TRANSMIT_ALARM_MESSAGE = 0x45;
            public const byte SET_PNEU_LEAK = WeightUserInputMessage.CODE;
            public const byte SET_FILAC = HeightUserInputMessage.CODE;
            public const byte SET_AVAILABLE_SPO2_MODULETYPE = 0x29;
            public const byte TRANSMIT_NIBP_ABORT_CAUSE = 0x60;
        }

        /// <summary> Codes of the messages the monitor sends back. </summary>
        public static class ReceiveDataType
        {
            public const byte SEND_VERSION_NUMBER_NEW = 0x56;
            public const byte SEND_BP_INTERVAL_TIME = 0x49;
        }

        /// <summary> The bit-field helpers of BitOperator, for the message classes' fields. </summary>
        protected static int GetBits(byte that, int startpos, int numbits)
        {
            return BitOperator.GetBits(that, startpos, numbits);
        }
        protected static T GetBits<T>(byte that, int startpos, int numbits) where T : struct, IConvertible
        {
            return BitOperator.GetBits<T>(that, startpos, numbits);
        }
        protected static byte SetBits(byte that, int value, int startpos, int numbits)
        {
            return BitOperator.SetBits(that, value, startpos, numbits);
        }
        protected static byte SetBits<T>(byte that, T value, int startpos, int numbits) where T : struct, IConvertible
        {
            return BitOperator.SetBits<T>(that, value, startpos, numbits);
        }

        /// <summary> Construct from the data bytes.</summary>
        /// <param name="msg"> Data bytes for a message.</param>
        public VitalsMessage(byte[] msg)
        {
            // Keeps the reference rather than copying it, so the message and the caller share one
            // array.
            _Msg = msg;
        }

        /// <summary> Get or set the message data as a hex string. </summary>
        [Browsable(false)]
        public string Hex
        {
            get
            {
                // Two uppercase hex digits per byte, with no separators: bytes 0x57, 0x01, 0x00
                // give "570100".
                StringBuilder b = new StringBuilder();
                foreach (byte val in _Msg)
                    b.AppendFormat("{0:X2}", val);
                return b.ToString();
            }
            set
            {
                // Null sets every byte to zero but keeps the array length, so the type code is
                // zeroed too.
                if (value == null)
                {
                    for (int i = 0; i < _Msg.Length; i++)
                        _Msg[i] = 0;
                }
                else
                {
                    // Only leading and trailing whitespace is removed; a space between digits
                    // makes that pair fail to parse.
                    string s = value.Trim();

                    // Checked before any byte is written, so an odd-length string leaves the
                    // message unchanged.
                    if (s.Length % 2 != 0)
                        throw new Exception("Passed hex string has an odd number of characters");

                    string rest = s;
                    // Consumes two characters per pass and writes them to consecutive bytes from
                    // index 0: "5701" sets _Msg[0] to 0x57 and _Msg[1] to 0x01. A shorter string
                    // leaves the remaining bytes as they were, and a longer one indexes past the
                    // array inside the try, so it surfaces as the invalid-hex exception below.
                    for (int b = 0; rest.Length > 0; rest = rest.Substring(2), b++)
                    {
                        string bh = rest.Substring(0, 2);
                        // Bytes written before a bad pair are kept, so a failed assignment can
                        // leave the message partly changed.
                        try
                        {
                            // AllowHexSpecifier accepts upper- or lowercase digits and no 0x
                            // prefix.
                            _Msg[b] = byte.Parse(bh, NumberStyles.AllowHexSpecifier);
                        }
                        catch
                        {
                            // Any failure in the try, parse error or index past the array, is
                            // rethrown as a plain Exception carrying the whole trimmed string; the
                            // original exception is not attached.
                            throw new Exception(string.Format("ERROR: {0} is not a valid hex string", s));
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Factory for received data: an empty array yields null and a null array throws on the
        /// Length check. Codes not listed below fall through to a plain VitalsMessage whose Name is
        /// "Unknown".
        /// </summary>
        public static VitalsMessage Make(byte[] msg)
        {
            if (msg.Length < 1) return null;
            // C# requires distinct case labels, so each code maps to exactly one type and a
            // repeated code will not build. Many requests use their reply's code plus 0x20, as
            // 0x66 for 0x46 and 0x77 for 0x57, but not all: 0x2C is the request for 0x2B.
            switch (msg[0])
            {
                // This case and the 0x65 case call parameterless constructors, so the received
                // bytes are not attached to the returned object.
                case 0x45:
                    return new ActiveAlarms.Request();
                case 0x3B:
                    return new SavePatientDataConfirmationMessage(msg);
                case 0x66:
                    return new AlarmModeMessage.Request(msg);
                case 0x46:
                    return new AlarmModeMessage(msg);
                case 0x53:
                    return new StatusMessage(msg);
                case 0x42:
                    return new BlipPlythMessage(msg);
                case 0x6C:
                    return new LimitsMessage.Request(msg);
                case 0x4C:
                    return new LimitsMessage(msg);
                case 0x67:
                    return new GeneralSettingMessage.Request(msg);
                case 0x47:
                    return new GeneralSettingMessage(msg);
                case 0x54:
                    return new OralAxillaryTemperatureMessage.Request(msg);
                case 0x4D:
                    return new DateTimeMessage(msg);
                case 0x73:
                    return new StatusMessage.Request(msg);
                case 0x63:
                    return new ClearRequestMessage(msg);
                case 0x56:
                    return new VersionMessage(msg);
                case 0x76:
                    return new VersionMessage.Request(msg);
                case 0x5E:
                    return new BeepMessage(msg);
                case 0x41:
                    return new AlarmSettingsMessage(msg);
                case 0x2A:
                    return new ResetFactorySettingMessage(msg);
                case 0x64:
                    return new StartBPCalibrationRequest(msg);
                case 0x4B:
                    return new SetBPCalibrationParameters(msg);
                case 0x62:
                    return new BPMeasurementMessage.Request(msg);
                case 0x70:
                    return new BPMeasurementAbortMessage.Request(msg);
                case 0x6E:
                    return new NIBPSettingsMessage.Request(msg);
                case 0x4E:
                    return new NIBPSettingsMessage(msg);
                case 0x6F:
                    return new SpO2SettingMessage.Request(msg);
                case 0x4F:
                    return new SpO2SettingMessage(msg);
                case 0x68:
                    return new TemperatureSettingMessage.Request(msg);
                case 0x48:
                    return new TemperatureSettingMessage(msg);
                // Takes its value from the class constant, as the reply case further down does, so
                // changing CODE in WeightHeightSettingMessage also changes the dispatch here.
                case WeightHeightSettingMessage.Request.CODE:
                    return new WeightHeightSettingMessage.Request(msg);
                case 0x43:
                    return new NIBPSessionInformationMessage(msg);
                case 0x5C:
                    return new NIBPSessionInformationMessage.Request(msg);
                case 0x72:
                    return new PeripheralMessage.Request(msg);
                case 0x52:
                    return new NIBPMeasurementInformation(msg);
                case 0x50:
                    return new PeripheralMessage(msg);
                case 0x75:
                    return new MonitorDataClear(msg);
                case 0x79:
                    return new MonitorDataSelect(msg);
                case 0x6A:
                    return new PatientRecordDeleteMessage(msg);
                case 0x3E:
                    return new AddActiveAlarm(msg);
                case 0x44:
                    return new NIBPModeMessage(msg);
                case 0x3C:
                    return new DeleteActiveMessage(msg);
                case 0x59:
                    return new PatientRecordData(msg);
                case 0x6B:
                    return new PatientRecordData2(msg);
                case 0x5D:
                    return new BLEConfiguration(msg);
                case 0x5B:
                    return new BLEConfiguration.Request(msg);
                case 0x58:
                    return new MonitorData(msg);
                case WeightHeightSettingMessage.CODE:
                    return new WeightHeightSettingMessage(msg);
                case 0x71:
                    return new AlarmSilenceMessage.Request(msg);
                case 0x51:
                    return new AlarmSilenceMessage(msg);
                case 0x28:
                    return new SystemConfigurationMessage.Request(msg);
                case 0x29:
                    return new SystemConfigurationMessage(msg);
                case 0x2B:
                    return new NIBPDataDump(msg);
                case 0x2C:
                    return new NIBPDataDump.Request(msg);
                case 0x21:
                    return new PatientRecordData.Request(msg);
                case 0x5A:
                    return new TableActionMessage(msg);
                case 0x7A:
                    return new TableActionMessage.Request(msg);
                case 0x65:
                    return new SavePatientDataMessage();
                case 0x96:
                    return new SPRINTDoneMessage(msg);
                case 0x99:
                    return new EventLogMessage(msg);
                case 0x98:
                    return new EventLogMessage.Request(msg);

                // The chair and firmware codes below share the same first-byte space as the
                // monitor codes above, so a new code must be checked against both groups.
                case 0x30:
                    return new ChairScanRequest(msg);
                case 0x31:
                    return new ChairConnectRequest(msg);
                case 0x32:
                    return new ChairDisconnectRequest(msg);
                case 0x07:
                    return new ChairNameRequest(msg);
                case 0x08:
                    return new ChairNameResponse(msg);
                case 0x33:
                    return new ChairScanResponse(msg);
                case 0x34:
                    return new ChairConnectResponse(msg);
                case 0x35:
                    return new ChairDisconnectResponse(msg);
                case 0x36:
                    return new ChairSignalLost(msg);
                case 0x05:
                    return new ChairTimeout(msg);
                case 0x0B:
                    return new DisableVSMRequest(msg);
                case 0x09:
                    return new FirmwareUpdate(msg);
            }
            // Unknown codes still get a usable wrapper that exposes Bytes, Hex and MessageType.
            return new VitalsMessage(msg);

        }

        /// <summary>
        /// Returns the internal array itself, so writes through the result change the message;
        /// converting a null message throws NullReferenceException.
        /// </summary>
        public static implicit operator byte[] (VitalsMessage m){
            return m._Msg;
        }
    }

    /// <summary> Weight and unit display setting on IQvitals. </summary>
    public class WeightHeightSettingMessage : VitalsMessage
    {

        /// <summary> Message code value.</summary>
        public const byte CODE = 0x57;

        public override string Name { get { return "Weight Height Setting Message"; } }

        /// <summary> Possible weight unit display setting values. </summary>
        public enum UnitWeight
        {
            /// <summary>
            /// These numbers are the raw values stored in the WeightUnit field of byte 1.
            /// </summary>
            POUNDS = 0,
            KILOGRAMS = 1
        }

        /// <summary> Possible height unit display setting values. </summary>
        public enum UnitHeight
        {
            /// <summary>
            /// These numbers are the raw values stored in the HeightUnit field of byte 1.
            /// </summary>
            INCHES = 0,
            CENTIMETERS = 1
        }

        /// <summary> Possible settings states (ie enabled/disabled). </summary>
        public enum SettingsState
        {
            /// <summary>
            /// The bool flag properties below do not use this enum; they read a field value of 1 as
            /// enabled.
            /// </summary>
            ENABLE = 0,
            DISABLE = 1
        }

        /// <summary>
        /// Values are the three-bit codes stored in byte 2, not minutes: MINUTES_15 is stored as 4
        /// and MINUTES_5 as 2.
        /// </summary>
        public enum ChairBLETimeoutEnum
        {
            MINUTES_0 = 0,
            MINUTES_1 = 1,
            MINUTES_5 = 2,
            MINUTES_10 = 3,
            MINUTES_15 = 4,
        }

        /// <summary>
        /// Byte 1 packs the four flags and both units at positions 5 down to 0, one bit each, so a
        /// new field must take a free position or it will overwrite another setting.
        /// </summary>
        public bool WeightEnabled
        {
            get { return BitOperator.GetBits(_Msg[1], 5, 1) == 1 ? true : false; }
            set { _Msg[1] = BitOperator.SetBits(_Msg[1], value ? 1 : 0, 5, 1); }
        }

        public bool HeightEnabled
        {
            get { return BitOperator.GetBits(_Msg[1], 4, 1) == 1 ? true : false; }
            set { _Msg[1] = BitOperator.SetBits(_Msg[1], value ? 1 : 0, 4, 1); }
        }

        public bool BMIEnabled
        {
            get { return BitOperator.GetBits(_Msg[1], 3, 1) == 1 ? true : false; }
            set { _Msg[1] = BitOperator.SetBits(_Msg[1], value ? 1 : 0, 3, 1); }
        }

        public bool Table625Enabled
        {
            get { return BitOperator.GetBits(_Msg[1], 2, 1) == 1 ? true : false; }
            set { _Msg[1] = BitOperator.SetBits(_Msg[1], value ? 1 : 0, 2, 1); }
        }

        /// <summary> Get or set the weight unit display setting as a unit weight value. </summary>
        public UnitWeight WeightUnit
        {
            // The generic GetBits returns the field typed as the enum, so position 1 of byte 1
            // reads 0 as POUNDS and 1 as KILOGRAMS.
            get { return BitOperator.GetBits<UnitWeight>(_Msg[1], 1, 1); }
            set { _Msg[1] = BitOperator.SetBits<UnitWeight>(_Msg[1], value, 1, 1); }
        }

        /// <summary> Get or set the Height unit display setting as a unit height value. </summary>
        public UnitHeight HeightUnit
        {
            get { return BitOperator.GetBits<UnitHeight>(_Msg[1], 0, 1); }
            set { _Msg[1] = BitOperator.SetBits<UnitHeight>(_Msg[1], value, 0, 1); }
        }

        /// <summary>
        /// Byte 2 holds the timeout as a three-bit code at position 0.
        /// </summary>
        public ChairBLETimeoutEnum ChairBLETimeout
        {
            get
            {
                // Codes 5 to 7 have no enum name and read as MINUTES_0, the same as code 0.
                int n = BitOperator.GetBits<int>(_Msg[2], 0, 3);
                switch (n)
                {
                    case 1: return ChairBLETimeoutEnum.MINUTES_1;
                    case 2: return ChairBLETimeoutEnum.MINUTES_5;
                    case 3: return ChairBLETimeoutEnum.MINUTES_10;
                    case 4: return ChairBLETimeoutEnum.MINUTES_15;
                    default: return ChairBLETimeoutEnum.MINUTES_0;
                }
            }
            set
            {
                // Each case writes the enum's own number; a value outside the five names, such as
                // (ChairBLETimeoutEnum)7, falls to default and writes 0.
                switch (value)
                {
                    case ChairBLETimeoutEnum.MINUTES_1:
                        _Msg[2] = BitOperator.SetBits<int>( _Msg[2], 1, 0, 3 );
                        break;
                    case ChairBLETimeoutEnum.MINUTES_5:
                        _Msg[2] = BitOperator.SetBits<int>(_Msg[2], 2, 0, 3);
                        break;
                    case ChairBLETimeoutEnum.MINUTES_10:
                        _Msg[2] = BitOperator.SetBits<int>(_Msg[2], 3, 0, 3);
                        break;
                    case ChairBLETimeoutEnum.MINUTES_15:
                        _Msg[2] = BitOperator.SetBits<int>(_Msg[2], 4, 0, 3);
                        break;
                    default:
                        _Msg[2] = BitOperator.SetBits<int>(_Msg[2], 0, 0, 3);
                        break;
                }
            }
        }

        /// <summary> Construct from the data bytes.</summary>
        /// <param name="msg"> Data bytes for a message.</param>
        public WeightHeightSettingMessage(byte[] msg) : base(msg) { }

        /// <summary> Construct a new weight height setting message.</summary>
        public WeightHeightSettingMessage() : base(new byte[3]) { _Msg[0] = CODE; }

        /// <summary> Weight height setting message request.</summary>
        public class Request : VitalsMessage
        {
            /// <summary> Message Code value.</summary>
            public const byte CODE = 0x77;

            public override string Name { get { return "Height Weight Settings Request"; } }

            /// <summary> Construct from the data bytes.</summary>
            /// <param name="msg"> Data bytes for a message.</param>
            public Request(byte[] msg) : base(msg) { }
            /// <summary> Construct a new request.</summary>
            public Request() : base(new byte[1]) { _Msg[0] = CODE; }
        }
    }
    /// <summary>
    /// Five-byte message: Height is a 32-bit big-endian count of hundredths in bytes 1 to 4, after
    /// the 0x4a type code.
    /// </summary>
    public class HeightUserInputMessage : VitalsMessage
    {

        /// <summary> Message code value.</summary>
        public const byte CODE = 0x4a;

        public override string Name { get { return "Height User Input Message"; } }

        /// <summary> 'height' term of the message expressed as a floating point value. </summary>
        public float Height
        {
            // Example: bytes 00 00 44 8E combine to 17550, read back as 175.5.
            get { return ((_Msg[1] << 24) + (_Msg[2] << 16) + (_Msg[3] << 8) + _Msg[4]) / 100.0f; }
            set
            {
                // Adding 0.5 before the int cast rounds positive values to the nearest hundredth:
                // 175.504 scales to 17550.4, plus 0.5 is 17550.9, truncated to 17550.
                int scaled = (int)((value * 100.0f) + 0.5);
                // Low byte goes last, so 17550 (0x448E) is written as 00 00 44 8E.
                _Msg[4] = (byte)(scaled & 0xff);
                _Msg[3] = (byte)(scaled >> 8);
                _Msg[2] = (byte)(scaled >> 16);
                _Msg[1] = (byte)(scaled >> 24);
            }
        }

        /// <summary> Construct from the data bytes.</summary>
        /// <param name="msg"> Data bytes for a message.</param>
        public HeightUserInputMessage(byte[] msg) : base(msg) { }

        /// <summary> Construct a new height user input message.</summary>
        public HeightUserInputMessage() : base(new byte[5]) { _Msg[0] = CODE; }
    }

    /// <summary> Confirmation message from IQvitals that a patient monitoring data has been deleted.  This 
    /// message does not provide exact information about what monitoring session data was deleted.  Only 
    /// indicates whether any monitoring data was present with the associated patient record number. </summary>
    /// <see>PatientRecordMonitoringDeleteMessage, PatientRecordTransferConfirmationMessage</see>
    public class PatientRecordMonitoringDeleteConfirmationMessage : VitalsMessage
    {

        /// <summary> Message code value.</summary>
        public const byte CODE = 0x2d;

        public override string Name { get { return "Patient Record Monitoring Delete Confirmation Message"; } }

        /// <summary> Bit value indicating whether this message indicates deleted monitoring data. </summary>
        public bool DeleteOccuredOnMonitoringSessionData
        {
            // Flag and record number share byte 1: the flag is the one-bit field at position 7 and
            // the number the seven-bit field at position 0, so record numbers run 0 to 127.
            get { return BitOperator.GetBits(_Msg[1], 7, 1) == 1 ? true : false; }
            set { _Msg[1] = BitOperator.SetBits(_Msg[1], value ? 1 : 0, 7, 1); }
        }

        /// <summary> Get or set the associated patient record number. </summary>
        public int RecordNumber
        {
            get { return BitOperator.GetBits(_Msg[1], 0, 7); }
            set { _Msg[1] = BitOperator.SetBits(_Msg[1], value, 0, 7); }
        }

        /// <summary> Construct from the data bytes.</summary>
        /// <param name="msg"> Data bytes for a message.</param>
        public PatientRecordMonitoringDeleteConfirmationMessage(byte[] msg) : base(msg) { }

        /// <summary> Construct a new patient record monitoring delete confirmation message.</summary>
        public PatientRecordMonitoringDeleteConfirmationMessage() : base(new byte[2])
        {
            // Byte 1 starts at zero: record 0 with the delete flag clear.
            _Msg[0] = CODE;
        }
    }
    /// <summary> Integer  value input from the IQvitals system.  Basis exists to make weight display on IQvitals a 
    /// graphical display vs numerical input. </summary>
    public class WeightUserInputMessage : VitalsMessage
    {

        /// <summary> Message code value.</summary>
        public const byte CODE = 0x55;

        public override string Name { get { return "Weight User Input Message"; } }

        /// <summary> 'weight' term of the message expressed as a floating point value. </summary>
        public float Weight
        {
            // Weight is a 16-bit big-endian count of tenths in bytes 1 and 2: 02 D3 is 723, read
            // back as 72.3.
            get { return ((_Msg[1] << 8) + _Msg[2]) / 10.0f; }
            set
            {
                // A product such as 72.3 times 10 can land just below a whole number in floating
                // point; adding 0.5 before truncation still yields 723 rather than 722.
                int scaled = (int)((value * 10.0) + 0.5);
                _Msg[2] = (byte)(scaled & 0xff);
                // The byte casts keep only the low eight bits, so scaled values above 65535
                // (weights over 6553.5) lose their high part.
                _Msg[1] = (byte)(scaled >> 8);
            }
        }

        /// <summary> Construct from the data bytes.</summary>
        /// <param name="msg"> Data bytes for a message.</param>
        public WeightUserInputMessage(byte[] msg) : base(msg) { }

        /// <summary> Construct a new weight user input message.</summary>
        public WeightUserInputMessage() : base(new byte[3]) { _Msg[0] = CODE; }
    }
}
