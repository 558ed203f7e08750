/*
 * Decodes one stored vital-signs record, a 15-byte frame whose byte 1 holds a last-record flag and
 * a seven-bit record number. The timestamp in bytes 2 to 7 is kept as decimal digits, with tens
 * and units in separate bit fields, and the Month, Day, Year, Hour, Minute and Second properties
 * combine them for DateDisplay and TimeDisplay. Bytes 8 to 13 hold the readings and byte 14 the
 * active-alarm flags. The nested Request carries the record position to fetch in its second byte.
 */
using System;

namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class MonitorData : VitalsMessage
    {
        public enum EnumHourRange { Hours24 = 0x00, Hours12 = 0x01 }
        public enum EnumHourType { AM = 0x00, PM = 0x01 }
        public enum EnumLimitType { ADULT = 0x00, PEDIATRIC = 0x01 }
        public enum EnumSpO2Type {  None = 0x00, 
                                    NellcorR_PCBA = 0x01, 
                                    NellcorPMB10 = 0x02, 
                                    MasimoMX5 = 0x03 
                                 }
        public override string Name { get { return "Monitor Data"; } }
        public class Request : VitalsMessage
        {
            public override string Name { get { return "Monitoring Data Request"; } }
            public Request(byte[] msg) : base(msg) {}
            public byte RecordPosition
            {
                get { return _Msg[1]; }
                set { _Msg[1] = value; }
            }
            /// <summary>
            /// The position is cast to a byte, so only 0 to 255 can be sent and 256 becomes 0.
            /// </summary>
            public Request(Int32 RecordPosition = 0) : base(new byte[2])
            {
                _Msg[0] = 0x78;
                _Msg[1] = (byte)RecordPosition;
            }
        }

        /// <summary>
        /// Bit 7 of byte 1 marks the final record, which leaves the low seven bits for
        /// RecordNumber, so record numbers range from 0 to 127.
        /// </summary>
        public Boolean IsLastRecord
        {
            get { return (GetBits(_Msg[1], 0x07, 1)==1); }
            set { _Msg[1] = SetBits(_Msg[1], (value==true?1:0),0x07,1); }
        }
        public Int32 RecordNumber
        {
            get { return GetBits(_Msg[1], 0, 7); }
            set { _Msg[1] = SetBits(_Msg[1], value,0,7); }
        }
        /// <summary>
        /// Each date and time byte puts the units digit in the low nibble and the tens digit above
        /// it: a month byte of 0x12 gives Month10 = 1 and Month1 = 2, so Month returns 2 + 1 * 10 =
        /// 12.
        /// </summary>
        public Int32 Month10
        {
            get { return GetBits(_Msg[2], 4, 1); }
            set { _Msg[2] = SetBits(_Msg[2], value, 4, 1); }
        }
        public Int32 Month1
        {
            get { return GetBits(_Msg[2], 0, 4); }
            set { _Msg[2] = SetBits(_Msg[2], value, 0, 4);}
        }
        public Int32 Month { get { return Month1+(Month10*10);}}
        public Int32 Date10
        {
            get { return GetBits(_Msg[3], 4, 2); }
            set { _Msg[3] = SetBits(_Msg[3], value, 4, 2); }
        }
        public Int32 Date1
        {
            get { return GetBits(_Msg[3], 0, 4); }
            set { _Msg[3] = SetBits(_Msg[3], value, 0, 4); }
        }
        public Int32 Day { get { return Date1+(Date10*10);} }
        public Int32 Year10
        {
            get { return GetBits(_Msg[4], 4, 4); }
            set { _Msg[4] = SetBits(_Msg[4], value, 4, 4); }
        }
        public Int32 Year1
        {
            get { return GetBits(_Msg[4], 0, 4); }
            set { _Msg[4] = SetBits(_Msg[4], value, 0, 4); }
        }
        public Int32 Year { get { return Year1+(Year10*10);} }
        public String DateDisplay 
        { 
            // The year is shown with a literal 20 in front of the two stored digits, and each part
            // is padded to two digits.
            get { return Convert.ToString(Month).PadLeft(2,'0')+"/"+Convert.ToString(Day).PadLeft(2,'0')+"/20"+Convert.ToString(Year).PadLeft(2,'0'); }
        }
        /// <summary>
        /// HourRange is 0 for a 24-hour clock and 1 for a 12-hour clock, and in 12-hour mode bit 5
        /// of the same byte is the PM flag.
        /// </summary>
        public Int32 HourRange
        {
            get { return GetBits(_Msg[5], 6, 1); }
            set { _Msg[5] = SetBits(_Msg[5], value, 6, 1); }
        }
        public Boolean isPM
        {
            get { return (GetBits(_Msg[5], 5, 1)==1); }
            set { _Msg[5] = SetBits(_Msg[5], (value==true?1:0), 5, 1); }
        }
        /// <summary>
        /// The tens-of-hours field is two bits wide in 24-hour mode but one bit in 12-hour mode,
        /// because bit 5 then holds isPM. The setter checks HourRange first, so set HourRange
        /// before Hour10 or the wrong width is written.
        /// </summary>
        public Int32 Hour10
        {
            get { 
                    if (HourRange==0) return GetBits(_Msg[5], 4, 2); 
                    return GetBits(_Msg[5], 4, 1); 
                }
            set { 
                    if (HourRange==0) _Msg[5] = SetBits(_Msg[5], value, 4, 2); 
                    else _Msg[5] = SetBits(_Msg[5], value, 4, 1);
                }
        }
        public Int32 Hour1
        {
            get { return GetBits(_Msg[5], 0, 4); }
            set { _Msg[5] = SetBits(_Msg[5], value, 0, 4); }
        }
        public Int32 Hour { get { return Hour1+(Hour10*10);} }
        /// <summary>
        /// Minute and second tens use three bits, which is enough for digits up to 5.
        /// </summary>
        public Int32 Minute10
        {
            get { return GetBits(_Msg[6], 4, 3); }
            set { _Msg[6] = SetBits(_Msg[6], value, 4, 3); }
        }
        public Int32 Minute1
        {
            get { return GetBits(_Msg[6], 0, 4); }
            set { _Msg[6] = SetBits(_Msg[6], value, 0, 4); }
        }
        public Int32 Minute { get { return Minute1+(Minute10*10);} }
        public Int32 Second10
        {
            get { return GetBits(_Msg[7], 4, 3); }
            set { _Msg[7] = SetBits(_Msg[7], value, 4, 3); }
        }
        public Int32 Second1
        {
            get { return GetBits(_Msg[7], 0, 4); }
            set { _Msg[7] = SetBits(_Msg[7], value, 0, 4); }
        }
        public Int32 Second { get { return Second1+(Second10*10);} }
        public String TimeDisplay 
        { 
            get {
                    // In 12-hour mode the text gets an AM or PM suffix from isPM. For example,
                    // Hour 9, Minute 5 and Second 3 with PM set give 09:05:03 PM, and in 24-hour
                    // mode no suffix is added.
                    String tmp = Convert.ToString(Hour).PadLeft(2,'0')+":"+Convert.ToString(Minute).PadLeft(2,'0')+":"+Convert.ToString(Second).PadLeft(2,'0');
                    if (HourRange==1)
                    {
                        if (isPM) tmp+=" PM"; else tmp+=" AM";
                    }
                    return tmp;
                }
        }
        /// <summary>
        /// Systolic pressure is the only reading here given two bytes, with the high byte at 8 and
        /// the low byte at 9: bytes 0x00 and 0x78 read as 0 * 256 + 120 = 120.
        /// </summary>
        public Int32 SystolicPressure
        {
            get { return (_Msg[9]+(_Msg[8]*256)); }
            set { 
                    _Msg[9] = (byte)(value & 0x00FF);
                    _Msg[8] = (byte)(value >> 0x0008);
                }
        }
        public Int32 DiastolicPressure
        {
            get { return GetBits(_Msg[10], 0, 8); }
            set { _Msg[10] = SetBits(_Msg[10], value, 0, 8); }
        }
        public Int32 MAP
        {
            get { return GetBits(_Msg[11], 0, 8); }
            set { _Msg[11] = SetBits(_Msg[11], value, 0, 8); }
        }
        public Int32 PulseRate
        {
            get { return GetBits(_Msg[12], 0, 8); }
            set { _Msg[12] = SetBits(_Msg[12], value, 0, 8); }
        }
        public Int32 Sp02
        {
            get { return GetBits(_Msg[13], 0, 8); }
            set { _Msg[13] = SetBits(_Msg[13], value, 0, 8); }
        }
        /// <summary>
        /// The five alarm flags are bits 0 to 4 of byte 14, and each setter writes 1 or 0 into its
        /// own bit.
        /// </summary>
        public Boolean SystolicAlarmIsActive
        {
            get { return (GetBits(_Msg[14], 0, 1)==1); }
            set { _Msg[14] = SetBits(_Msg[14], (value==true?1:0), 0, 1); }
        }
        public Boolean DiastolicAlarmIsActive
        {
            get { return (GetBits(_Msg[14], 1, 1)==1); }
            set { _Msg[14] = SetBits(_Msg[14], (value==true?1:0), 1, 1); }
        }
        public Boolean MapAlarmIsActive
        {
            get { return (GetBits(_Msg[14], 2, 1)==1); }
            set { _Msg[14] = SetBits(_Msg[14], (value==true?1:0), 2, 1); }
        }
        public Boolean SPO2AlarmIsActive
        {
            get { return (GetBits(_Msg[14], 3, 1)==1); }
            set { _Msg[14] = SetBits(_Msg[14], (value==true?1:0), 3, 1); }
        }
        public Boolean PulseRateAlarmIsActive
        {
            get { return (GetBits(_Msg[14], 4, 1)==1); }
            set { _Msg[14] = SetBits(_Msg[14], (value==true?1:0), 4, 1); }
        }
        public MonitorData(byte[] msg) : base(msg)
        {
        }
        public MonitorData() : base(new byte[15])
        {
            _Msg[0] = 0x58;
        }
    }
}
