/*
 * Replacement for Bluegiga's BGLib, written from this project's callers: the event-argument
 * types of the Connection responses. Only the fields that the connector reads are kept.
 */
namespace Bluegiga.BLE.Responses.Connection
{
    public class ChannelMapGetEventArgs : global::System.EventArgs
    {
        public ChannelMapGetEventArgs()
        {

        }
    }
    public class ChannelMapSetEventArgs : global::System.EventArgs
    {
        public ChannelMapSetEventArgs()
        {

        }
    }
    /// <summary>
    /// Has no fields and takes no arguments here, unlike BGLib, whose DisconnectEventArgs carries
    /// the connection handle and the result code.
    /// </summary>
    public class DisconnectEventArgs : global::System.EventArgs
    {
        public DisconnectEventArgs()
        {

        }
    }
    public class FeaturesGetEventArgs : global::System.EventArgs
    {
        public FeaturesGetEventArgs()
        {

        }
    }
    public class GetRssiEventArgs : global::System.EventArgs
    {
        public GetRssiEventArgs()
        {

        }
    }
    public class GetStatusEventArgs : global::System.EventArgs
    {
        public GetStatusEventArgs()
        {

        }
    }
    public class RawTXEventArgs : global::System.EventArgs
    {
        public RawTXEventArgs()
        {

        }
    }
    public class UpdateEventArgs : global::System.EventArgs
    {
        public UpdateEventArgs()
        {

        }
    }
    public class VersionUpdateEventArgs : global::System.EventArgs
    {
        public VersionUpdateEventArgs()
        {

        }
    }
}
