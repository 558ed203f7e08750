/*
 * Replacement for Bluegiga's BGLib, written from this project's callers: the event-argument
 * types of the System responses. Only the fields that the connector reads are kept.
 */
namespace Bluegiga.BLE.Responses.System
{
    /// <summary>
    /// Empty here, unlike BGLib, whose AddressGetEventArgs carries the local Bluetooth address and
    /// whose GetConnectionsEventArgs carries the maximum connection count.
    /// </summary>
    public class AddressGetEventArgs : global::System.EventArgs
    {
        public AddressGetEventArgs()
        {

        }
    }
    public class EndpointRXEventArgs : global::System.EventArgs
    {
        public EndpointRXEventArgs()
        {

        }
    }
    public class EndpointSetWatermarksEventArgs : global::System.EventArgs
    {
        public EndpointSetWatermarksEventArgs()
        {

        }
    }
    public class EndpointTXEventArgs : global::System.EventArgs
    {
        public EndpointTXEventArgs()
        {

        }
    }
    public class GetConnectionsEventArgs : global::System.EventArgs
    {
        public GetConnectionsEventArgs()
        {

        }
    }
    public class GetCountersEventArgs : global::System.EventArgs
    {
        public GetCountersEventArgs()
        {

        }
    }
    public class GetInfoEventArgs : global::System.EventArgs
    {
        public GetInfoEventArgs()
        {

        }
    }
    public class HelloEventArgs : global::System.EventArgs
    {
        public HelloEventArgs()
        {

        }
    }
    public class ReadMemoryEventArgs : global::System.EventArgs
    {
        public ReadMemoryEventArgs()
        {

        }
    }
    public class RegReadEventArgs : global::System.EventArgs
    {
        public RegReadEventArgs()
        {

        }
    }
    public class RegWriteEventArgs : global::System.EventArgs
    {
        public RegWriteEventArgs()
        {

        }
    }
    public class ResetEventArgs : global::System.EventArgs
    {
        public ResetEventArgs()
        {

        }
    }
    public class WhitelistAppendEventArgs : global::System.EventArgs
    {
        public WhitelistAppendEventArgs()
        {

        }
    }
    public class WhitelistClearEventArgs : global::System.EventArgs
    {
        public WhitelistClearEventArgs()
        {

        }
    }
    public class WhitelistRemoveEventArgs : global::System.EventArgs
    {
        public WhitelistRemoveEventArgs()
        {

        }
    }
}
