/*
 * Wraps a 35-byte chair scan response. Byte 0 is '3' and byte 1 is the record ID. Bytes 2 to 25
 * hold the space-padded name, ended by a zero at byte 26, and bytes 27 to 32 the MAC. Byte 33
 * packs signal bars in bits 7 and 6 with the favorite flag in bit 5. The name and MAC setters
 * write the buffer and then drop the cached value, so the next read decodes it again from the
 * bytes.
 */
using System;

namespace Melvoria.IQvitals.VitalsConnection.Messages
{
	public class ChairScanResponse : VitalsMessage
	{
        public override string Name
		{
			get
			{
				return "Chair Scan Response";
			}
		}

        // Constructors
        public ChairScanResponse(byte[] msg) : base(msg) { }
        public ChairScanResponse() : base(new byte[35]) { _Msg[0] = (byte)'3'; }

        // Properties
        public byte RecordID
        {
            get
            {
                return _Msg[1];
            }
            set
            {
                _Msg[1] = value;
            }
        }                
        public string ChairName   
        {
            get
            {         
                if (_ChairName == null)
                {
                    // The scan stops at the first zero or at index 26, which gives at most 24
                    // characters starting at byte 2. Trim then removes the space padding.
                    int j = 2;
                    while (_Msg[j] != 0x00 && j < 26) j = j + 1;
                    _ChairName = System.Text.Encoding.ASCII.GetString(_Msg, 2, j-2).Trim();
                }
                return _ChairName;
            }

            set 
			{
				if (_ChairName != value)
				{
                    int i = 2;
                    // Copies at most 24 characters into indices 2 to 25, pads the rest with spaces
                    // and puts a zero at 26. Because the cache is cleared, the getter returns the
                    // trimmed and truncated form; for example, assigning "Bay 2  " reads back as
                    // "Bay 2".
                    while (i < 26 && value.Length + 1 >= i)
                    {
                        _Msg[i] = (byte)value[i - 2];
                        i++;
                    }
					while (i < 26) _Msg[i++] = 0x20;
                    _Msg[i] = 0x00;
                    _ChairName = null;
				}
            }
        }
        public byte[] MAC_ADDR 
        {
            get
            {
                if (_MAC_ADDR == null)
                {
                    _MAC_ADDR = new byte[6];
                    Array.Copy(_Msg, 27, _MAC_ADDR, 0, 6);
                }
                return _MAC_ADDR;
            }
            set
            {
                Array.Copy(value, 0, _Msg, 27, 6);
                _MAC_ADDR = null;
            }
        }
        public int RSSI_Bars
        {
            get 
            {
                int bars = 0;

                // Bit 7 is worth two bars and bit 6 one, so a byte of 0xC0 reads as 3 and 0x40 as
                // 1.
                if ((_Msg[33] & 0x80) != 0) bars = bars + 2;
                if ((_Msg[33] & 0x40) != 0) bars = bars + 1;

                return bars;
                
            }
            set
            {
                // Only bits 7 and 6 change. Any value other than 1 to 3, negatives included,
                // clears both bits.
                if (value == 3)
                {
                    _Msg[33] = (byte)(_Msg[33] | 0x80);
                    _Msg[33] = (byte)(_Msg[33] | 0x40);
                }
                else if (value == 2)
                {
                    _Msg[33] = (byte)(_Msg[33] | 0x80);
                    _Msg[33] = (byte)(_Msg[33] & ~0x40);
                }
                else if (value == 1)
                {
                    _Msg[33] = (byte)(_Msg[33] & ~0x80);
                    _Msg[33] = (byte)(_Msg[33] | 0x40);
                }
                else
                {
                    _Msg[33] = (byte)(_Msg[33] & ~0x80);
                    _Msg[33] = (byte)(_Msg[33] & ~0x40);
                }
            }
        }
        public bool IsFavorite
        {
            get
            {
                return ( _Msg[33] & 0x20 ) != 0;
            }
            set
            {
                // Clears bit 5, then ORs in 0 or 0x20, so the bar bits are kept.
                _Msg[33] = (byte)((_Msg[33] & ~0x20) | ((value ? 1 : 0) << 5));
            }
        }
        private string _ChairName = null;
        private byte[] _MAC_ADDR = null;
	}
}
