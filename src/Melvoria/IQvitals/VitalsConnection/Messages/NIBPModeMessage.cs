/*
 * Sets the NIBP mode: byte 0 is the command code and byte 1 is a Mode value cast straight to a
 * byte, with SPOT as 0 and CUSTOM as 5. Bits 0 and 1 of byte 2 mark the mode as active and
 * confirmed.
 */
using System;

namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class NIBPModeMessage:VitalsMessage
	{
		public override string Name { get { return "Set NIBP Mode"; } }
		public NIBPSessionInformationMessage.Mode NIBPMode 
		{
			get { return (NIBPSessionInformationMessage.Mode)_Msg[1]; }
            set { _Msg[1] = (byte)value; }
		}
		public Boolean IsActive
		{
			get {return (GetBits(_Msg[2],0,1)==1);}
			set {_Msg[2] = SetBits(_Msg[2],(value==true?1:0),0,1);}
		}
		public Boolean IsConfirmed
		{
			get {return (GetBits(_Msg[2],1,1)==1);}
			set {_Msg[2] = SetBits(_Msg[2],(value==true?1:0),1,1);}
		}

        public NIBPModeMessage(byte[] msg):base(msg)
        {
        }

        public NIBPModeMessage():base(new byte[3])
        {
            _Msg[0] = 0x44;
		}
	}
}
