/*
 * Wraps a 34-byte chair connect request. Byte 0 is the character '1', bytes 1 to 25 hold the chair
 * name padded with spaces, and a zero at byte 26 ends it. Bytes 27 to 32 carry the six-byte MAC
 * and byte 33 the favorite flag. The name and MAC are decoded once and cached in private fields;
 * the setters update both the cache and the buffer.
 */
using System;

namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class ChairConnectRequest : VitalsMessage
	{
        public override string Name
        {
            get
            {
                return "Chair Connect Request";
            }
        }

        // Constructors
        public ChairConnectRequest(byte[] msg) : base(msg) { }
        public ChairConnectRequest() : base(new byte[34]) { _Msg[0] = (byte)'1'; }

        // Properties
        public string ChairName 
        {
            get
            {
                // The loop runs from byte 1 to the first zero, and j stops on that zero, so j-1
                // bytes are decoded. Example: "Chair 4" written by the setter is followed by
                // spaces up to byte 25 and a zero at byte 26, so j ends at 26, 25 characters are
                // decoded and Trim returns "Chair 4".
                if (_ChairName == null)
                {
                    int j = 1;
                    while (_Msg[j] != 0x00 && j <= 26) j = j + 1;
                    _ChairName = System.Text.Encoding.ASCII.GetString(_Msg, 1, j-1).Trim();
                }
                return _ChairName; 
            }

            set {                
				if (_ChairName != value)
				{ 
                   	int i=1;
                	// At most 25 characters are copied, each cast straight to a byte, and the rest
                	// is padded with spaces so the terminator lands at byte 26. The cache keeps
                	// the string exactly as assigned, not the trimmed or truncated form.
                	while (i < 26 && value.Length >= i)
                	{
                	   _Msg[i] = (byte)value[i-1];
                	   i++;
                	}
					while (i < 26) _Msg[i++] = 0x20;
                	_Msg[i] = 0x00;   
					_ChairName = value;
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
            set { 
                // The cache gets its own six-byte array, so later changes to the caller's array do
                // not reach it.
                _MAC_ADDR = new byte[6];
                Array.Copy(value, _MAC_ADDR, 6);
                Array.Copy(value, 0, _Msg, 27, 6);
            }
        }
        public bool IsFavorite
        {
            get
            {
                // Any nonzero byte 33 reads as true, while the setter only ever writes 0 or 1.
                return _Msg[33] == 0 ? false : true;
            }
            set
            {
                _Msg[33] = value ? (byte)0x01 : (byte)0x00;
            }
        }

        private string _ChairName = null;
        private byte[] _MAC_ADDR = null;
    }
}
