/*
 * Carries one board's firmware version. Byte 1 names the board through EnumBoardID, bytes 2 to 4
 * hold the major, minor and incidental numbers, and FullVersion joins them. There is only a
 * byte-array constructor, so this type is built from received bytes. The nested Request, 'v'
 * followed by a board ID byte, asks for one board's version.
 */
using System;

namespace Melvoria.IQvitals.VitalsConnection.Messages
{
	public class VersionMessage : VitalsMessage
	{
        public override string Name
        {
            get
            {
                return "Version";
            }
        }

        public enum EnumBoardID { MAIN = 0x00, DISPLAY = 0x01, WIRELESS = 0x02, NIBP = 0x03, WIRELESS_BLE = 0x04, NIBP_SAFETY = 0x05, BLE_FACTORY_SETTING = 0x07}

        public EnumBoardID BoardID
		{
			set
			{
				_Msg[1] = (byte)value;
			}
			get
			{
				// The cast does not check the value, so a byte that is not in EnumBoardID comes
				// back as an unnamed enum value.
				return (EnumBoardID)_Msg[1];
			}
		}
        /// <summary>
        /// Each version part is a single byte, so only 0 to 255 round-trips.
        /// </summary>
        public int MajorVersion
        {
            set
            {
                _Msg[2] = (byte)value;
            }
            get
            {
                return _Msg[2];
            }
        }
        public int MinorVersion
        {
            set
            {
                _Msg[3] = (byte)value;
            }
            get
            {
                return _Msg[3];
            }
        }
        public int IncidentalVersion
        {
            set
            {
                _Msg[4] = (byte)value;
            }
            get
            {
                return _Msg[4];
            }
        }

        public string FullVersion
        {
            get
            {
                // Example: bytes 2, 10 and 3 give "2.10.3".
                return String.Format("{0}.{1}.{2}", MajorVersion, MinorVersion, IncidentalVersion);
            }
        }
        
		public VersionMessage(byte[] msg) : base(msg) { }

        public class Request : VitalsMessage
        {
            public override string Name
            {
                get
                {
                    return "Version Request";
                }
            }
            public Request(byte[] msg) : base(msg) { }
            /// <summary>
            /// The board ID defaults to MAIN, so new Request() asks for the main board's version.
            /// </summary>
            public Request(EnumBoardID boardId = EnumBoardID.MAIN)
                : base(new byte[2])
            {
                _Msg[0] = (byte)'v';
                _Msg[1] = (byte)boardId;
            }

            public EnumBoardID BoardID
            {
                set
                {
                    _Msg[1] = (byte)value;
                }
                get
                {
                    return (EnumBoardID)_Msg[1];
                }
            }
        }
	}
}
