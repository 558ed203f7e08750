/*
 * Builds a two-byte delete-record command, with the command code in byte 0 and the record number
 * in byte 1. The record number is cast to a byte, so numbers above 255 wrap; for example, 256
 * becomes 0.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
	public class PatientRecordDeleteMessage : VitalsMessage
	{
		public PatientRecordDeleteMessage(byte[] msg)
			: base(msg)
		{
		}

        public PatientRecordDeleteMessage(int RecordNumber = 0)
            : base(new byte[2])
        {
			_Msg[0] = 0x6a;
			_Msg[1] = (byte)RecordNumber;
		}
		

		public override string Name
		{
			get { return "Delete Patient Record"; }
		}

        public int DataRecord
        {
            get
            {
                return _Msg[1];
            }
            set
            {
                _Msg[1] = (byte)value;
            }
        }
    }
}
