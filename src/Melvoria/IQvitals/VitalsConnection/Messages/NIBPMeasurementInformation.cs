/*
 * Holds the NIBP measurement state: the mode in byte 1, a stopped flag in byte 2, a two-byte
 * initial inflation value in bytes 3 and 4, and three status bits in byte 5. The mode uses the
 * Mode enum from NIBPSessionInformationMessage, and the nested one-byte Request asks for this
 * frame.
 */
using System;

namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class NIBPMeasurementInformation : VitalsMessage
    {
        public override string Name { get { return "NIBP Measurement Information"; } }
        public class Request : VitalsMessage
        {
            public override string Name { get { return "NIBP Measurement Information Request"; } }
            public Request(byte[] msg) : base(msg) {}
            public Request() : base(new byte[1])
            {
                _Msg[0] = 0x60;
            }
        }
        public NIBPSessionInformationMessage.Mode NIBPMode
        {
            get { return (NIBPSessionInformationMessage.Mode)_Msg[1]; }
            set { _Msg[1] = (byte)value; }
        }
        public Boolean IsStopped
        {
            // Only a byte of exactly 1 counts as stopped, so any other value, such as 2, reads
            // false.
            get { return (_Msg[2]==1); }
            set { _Msg[2] = (byte)(value?1:0); }
        }
        public Int32 InitialInflationValue
        {
            // The high byte comes first, so bytes 0x00 and 0xB4 read as 180.
            get { return ((_Msg[3]&0xFF)<<8)+(_Msg[4]); }
            set 
            {
                _Msg[4] = (byte)(value & 0x00FF);
                _Msg[3] = (byte)(value >> 0x0008);
            }
        }
        public Boolean IsActive
        {
            get { return (GetBits(_Msg[5], 0, 1)==1); }
            set { _Msg[5] = SetBits(_Msg[5], (value==true?1:0),0,1); }
        }
        public Boolean SwitchDisplayed
        {
            get { return (GetBits(_Msg[5], 1, 1)==1); }
            set { _Msg[5] = SetBits(_Msg[5], (value==true?1:0),1,1); }
        }
        public Boolean SwitchToStep
        {
            get { return (GetBits(_Msg[5], 2, 1)==1); }
            set { _Msg[5] = SetBits(_Msg[5], (value==true?1:0),2,1); }
        }
        public NIBPMeasurementInformation(byte[] msg) :base(msg) 
        {
            
        }
        public NIBPMeasurementInformation() : base(new byte[6])
        {
            _Msg[0] = 0x52;

            // When VitalsConnection.WithSPRINT is false the frame is cut to five bytes, dropping
            // byte 5, so IsActive, SwitchDisplayed and SwitchToStep have no byte to use.
            if (!VitalsConnection.WithSPRINT)
            {
                Array.Resize(ref _Msg, 5);
            }
        }
    }
}
