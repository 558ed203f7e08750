/*
 * Names the second patient record data message; it derives from VitalsMessage only, not from
 * PatientRecordData, so it shares none of that type's members.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    /// <summary> Message code 0x6B. </summary>
    public class PatientRecordData2 : VitalsMessage
    {
        public override string Name { get { return "Patient Record Data 2"; } }
        public PatientRecordData2(byte[] msg) : base(msg) { }
    }
}
