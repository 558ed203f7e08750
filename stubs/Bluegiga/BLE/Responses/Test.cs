/*
 * Replacement for Bluegiga's BGLib, written from this project's callers: the event-argument
 * types of the Test responses. Only the fields that the connector reads are kept.
 */
namespace Bluegiga.BLE.Responses.Test
{
    public class ChannelModeEventArgs : global::System.EventArgs
    {
        public ChannelModeEventArgs()
        {

        }
    }
    public class DebugEventArgs : global::System.EventArgs
    {
        public DebugEventArgs()
        {

        }
    }
    public class GetChannelMapEventArgs : global::System.EventArgs
    {
        public GetChannelMapEventArgs()
        {

        }
    }
    public class PHYEndEventArgs : global::System.EventArgs
    {
        public PHYEndEventArgs()
        {

        }
    }
    public class PHYRXEventArgs : global::System.EventArgs
    {
        public PHYRXEventArgs()
        {

        }
    }
    public class PHYResetEventArgs : global::System.EventArgs
    {
        public PHYResetEventArgs()
        {

        }
    }
    public class PHYTXEventArgs : global::System.EventArgs
    {
        public PHYTXEventArgs()
        {

        }
    }
}
