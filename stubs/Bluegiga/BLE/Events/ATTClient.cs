/*
 * Replacement for Bluegiga's BGLib, written from this project's callers: the event-argument
 * types of the ATTClient events. Only the fields that the connector reads are kept.
 */
namespace Bluegiga.BLE.Events.ATTClient
{
    public class AttributeFoundEventArgs : global::System.EventArgs
    {
        public AttributeFoundEventArgs()
        {

        }
    }
    /// <summary>
    /// Unlike BGLib's, this holds no type field; Dispatch skips that payload byte.
    /// </summary>
    public class AttributeValueEventArgs : global::System.EventArgs
    {
        public AttributeValueEventArgs(byte connection, ushort atthandle, byte[] value)
        {
            this.connection = connection;
            this.atthandle = atthandle;
            this.value = value;
        }
        public readonly byte connection;
        public readonly ushort atthandle;
        public readonly byte[] value;
    }
    public class FindInformationFoundEventArgs : global::System.EventArgs
    {
        public FindInformationFoundEventArgs(byte connection, ushort chrhandle, byte[] uuid)
        {
            this.connection = connection;
            this.chrhandle = chrhandle;
            this.uuid = uuid;
        }
        public readonly byte connection;
        public readonly ushort chrhandle;
        public readonly byte[] uuid;
    }
    public class GroupFoundEventArgs : global::System.EventArgs
    {
        public GroupFoundEventArgs()
        {

        }
    }
    public class IndicatedEventArgs : global::System.EventArgs
    {
        public IndicatedEventArgs()
        {

        }
    }
    /// <summary>
    /// Empty here; BGLib's carries the connection, result and characteristic handle.
    /// </summary>
    public class ProcedureCompletedEventArgs : global::System.EventArgs
    {
        public ProcedureCompletedEventArgs()
        {

        }
    }
    public class ReadMultipleResponseEventArgs : global::System.EventArgs
    {
        public ReadMultipleResponseEventArgs()
        {

        }
    }
}
