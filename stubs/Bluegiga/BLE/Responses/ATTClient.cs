/*
 * Replacement for Bluegiga's BGLib, written from this project's callers: the event-argument
 * types of the ATTClient responses. Only the fields that the connector reads are kept.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
    /// <summary>
    /// Empty here, as is every class below, while BGLib's write response carries the connection and
    /// a result code.
    /// </summary>
    public class AttributeWriteEventArgs : global::System.EventArgs
    {
        public AttributeWriteEventArgs()
        {

        }
    }
    public class ExecuteWriteEventArgs : global::System.EventArgs
    {
        public ExecuteWriteEventArgs()
        {

        }
    }
    public class FindByTypeValueEventArgs : global::System.EventArgs
    {
        public FindByTypeValueEventArgs()
        {

        }
    }
    public class FindInformationEventArgs : global::System.EventArgs
    {
        public FindInformationEventArgs()
        {

        }
    }
    public class IndicateConfirmEventArgs : global::System.EventArgs
    {
        public IndicateConfirmEventArgs()
        {

        }
    }
    public class PrepareWriteEventArgs : global::System.EventArgs
    {
        public PrepareWriteEventArgs()
        {

        }
    }
    public class ReadByGroupTypeEventArgs : global::System.EventArgs
    {
        public ReadByGroupTypeEventArgs()
        {

        }
    }
    public class ReadByHandleEventArgs : global::System.EventArgs
    {
        public ReadByHandleEventArgs()
        {

        }
    }
    public class ReadByTypeEventArgs : global::System.EventArgs
    {
        public ReadByTypeEventArgs()
        {

        }
    }
    public class ReadLongEventArgs : global::System.EventArgs
    {
        public ReadLongEventArgs()
        {

        }
    }
    public class ReadMultipleEventArgs : global::System.EventArgs
    {
        public ReadMultipleEventArgs()
        {

        }
    }
    public class WriteCommandEventArgs : global::System.EventArgs
    {
        public WriteCommandEventArgs()
        {

        }
    }
}
