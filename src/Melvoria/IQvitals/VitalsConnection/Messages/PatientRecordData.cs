/*
 * Names the patient record data message and, through the nested Request type, the request for it;
 * each overrides only Name and passes its bytes as given to VitalsMessage, adding no fields of its
 * own.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    /// <summary> Message code 0x59. </summary>
    public class PatientRecordData : VitalsMessage
    {
        public override string Name { get { return "Patient Record Data"; } }

        /// <summary> Message code 0x21. </summary>
        public class Request : VitalsMessage
        {
            public override string Name { get { return "Patient Record Data Request"; } }
            public Request(byte[] msg) : base(msg) { }
        }

        public PatientRecordData(byte[] msg) : base(msg) { }
    }
}
