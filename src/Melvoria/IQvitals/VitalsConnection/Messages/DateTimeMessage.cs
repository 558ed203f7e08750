using System;

namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    /// <summary>
    /// The monitor's clock. Bytes 1 to 6 hold month, day, two-digit year, hour, minute and second,
    /// each as BCD digits the way MonitorData lays out its record time: the tens digit from bit 4,
    /// the units digit in bits 0-3. Byte 4 also holds the 12-hour flag (bit 6) and, on a 12-hour
    /// clock, the PM bit (bit 5), which leaves one bit for the hour's tens digit.
    /// </summary>
    public class DateTimeMessage : VitalsMessage
    {
        public override string Name { get { return "Date Time Message"; } }

        public bool Is12HourClock
        {
            get { return GetBits(_Msg[4], 6, 1) == 1; }
            set { _Msg[4] = SetBits(_Msg[4], value ? 1 : 0, 6, 1); }
        }

        public DateTime DateTime
        {
            get
            {
                int hour = GetDigits(4, Is12HourClock ? 1 : 2);
                if (Is12HourClock)
                    hour = (hour % 12) + (GetBits(_Msg[4], 5, 1) == 1 ? 12 : 0);
                return new DateTime(2000 + GetDigits(3, 4), GetDigits(1, 1), GetDigits(2, 2), hour, GetDigits(5, 3), GetDigits(6, 3));
            }
            set
            {
                SetDigits(1, value.Month, 1);
                SetDigits(2, value.Day, 2);
                SetDigits(3, value.Year % 100, 4);
                if (Is12HourClock)
                {
                    SetDigits(4, (value.Hour % 12 == 0) ? 12 : value.Hour % 12, 1);
                    _Msg[4] = SetBits(_Msg[4], value.Hour >= 12 ? 1 : 0, 5, 1);
                }
                else
                    SetDigits(4, value.Hour, 2);
                SetDigits(5, value.Minute, 3);
                SetDigits(6, value.Second, 3);
            }
        }

        private int GetDigits(int index, int tensBits)
        {
            return (GetBits(_Msg[index], 4, tensBits) * 10) + GetBits(_Msg[index], 0, 4);
        }

        private void SetDigits(int index, int value, int tensBits)
        {
            _Msg[index] = SetBits(SetBits(_Msg[index], value / 10, 4, tensBits), value % 10, 0, 4);
        }

        public DateTimeMessage(byte[] msg) : base(msg) { }

        public DateTimeMessage() : base(new byte[7]) { _Msg[0] = 0x4D; }
    }
}
