/*
 * Reports an NIBP session in a nine-byte frame. Byte 1 packs an active flag in bit 7 with a
 * seven-bit read count, and byte 2 packs the bad-read count in its high nibble with the hours
 * digit in its low nibble. Bytes 3 and 4 hold minute and second digits as tens and units, and
 * bytes 5 to 8 hold two 16-bit button values. The Mode enum declared here is also used by the mode
 * and measurement messages.
 */
using System;

namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class NIBPSessionInformationMessage : VitalsMessage
    {
        public override string Name { get { return "NIBP Session Information Message"; } }
        public class Request : VitalsMessage
        {
            public override string Name { get { return "NIBP Session Information Request"; } }
            public Request(byte[] msg) : base(msg) {}
            public Request() : base(new byte[1])
            {
                _Msg[0] = 0x5C;
            }
        }
        
        /// <summary>
        /// The enum values are implicit, SPOT = 0 through CUSTOM = 5, and they are sent as raw
        /// bytes, so reordering them changes the bytes sent.
        /// </summary>
        public enum Mode {SPOT, INTERVAL, CONTINUOUS, AVERAGING, SPRINT, CUSTOM};

        public Boolean IsActive
        {
            get { return (GetBits(_Msg[1], 7, 1)==1); }
            set { _Msg[1] = SetBits(_Msg[1], (value==true?1:0), 7, 1); }
        }

        public Int32 NumberOfNIBPReads 
        {
            get {return GetBits(_Msg[1], 0, 7);}
            set {_Msg[1] = SetBits(_Msg[1], value, 0, 7);}
        }
        public Int32 NumberOfBadReads
        {
            get {return GetBits(_Msg[2], 4, 4);}
            set {_Msg[2] = SetBits(_Msg[2], value, 4, 4);}
        }
        public Int32 FirstButton
        {
            // Unlike the other two-byte fields in these messages, the buttons are stored low byte
            // first: 0x34 at byte 5 and 0x12 at byte 6 read as 0x1234 = 4660.
            get { return ((_Msg[6] * 0x100) + _Msg[5]); }
            set { _Msg[6] = (byte)(value >> 8); _Msg[5] = (byte)(value & 0x00FF); }
        }
        public Int32 SecondButton
        {
            get { return ((_Msg[8] * 0x100) + _Msg[7]); }
            set { _Msg[8] = (byte)((value) >> 8); _Msg[7] = (byte)(value & 0x00FF); }
        }

        // Note:  According to the Host Communications Document (v1.07), only this first hour
        // is represented as valid data. 
        public Int32 Hour1
        {
            get { return GetBits(_Msg[2], 0, 4); }
            set { _Msg[2] = SetBits(_Msg[2], value, 0, 4); }
        }
        public Int32 Minute10
        {
            get { return GetBits(_Msg[3], 4, 3); }
            set { _Msg[3] = SetBits(_Msg[3], value, 4, 3); }
        }
        public Int32 Minute1
        {
            get { return GetBits(_Msg[3], 0, 4); }
            set { _Msg[3] = SetBits(_Msg[3], value, 0, 4); }
        }
        public Int32 Second10
        {
            get { return GetBits(_Msg[4], 4, 3); }
            set { _Msg[4] = SetBits(_Msg[4], value, 4, 3); }
        }
        public Int32 Second1
        {
            get { return GetBits(_Msg[4], 0, 4); }
            set { _Msg[4] = SetBits(_Msg[4], value, 0, 4); }
        }
        
        public NIBPSessionInformationMessage(byte[] msg) : base(msg)
        {
        }
        
        public NIBPSessionInformationMessage() : base(new byte[9])
        {
            _Msg[0] = 0x43;
            
            // When VitalsConnection.WithSPRINT is false the frame is trimmed to five bytes, so the
            // button fields at bytes 5 to 8 exist only in the full nine-byte form.
            if (!VitalsConnection.WithSPRINT)
            {
                Array.Resize(ref _Msg, 5);
            }
        }
    }
}
