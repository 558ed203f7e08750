/*
 * Replacement for Bluegiga's BGLib, written from this project's callers: the event-argument
 * types of the System events. Only the fields that the connector reads are kept.
 */
namespace Bluegiga.BLE.Events.System
{
    public class BootEventArgs : global::System.EventArgs
    {
        public BootEventArgs()
        {

        }
    }
    public class DebugEventArgs : global::System.EventArgs
    {
        public DebugEventArgs()
        {

        }
    }
    public class EndpointWatermarkRXEventArgs : global::System.EventArgs
    {
        public EndpointWatermarkRXEventArgs()
        {

        }
    }
    public class EndpointWatermarkTXEventArgs : global::System.EventArgs
    {
        public EndpointWatermarkTXEventArgs()
        {

        }
    }
    public class NoLicenseKeyEventArgs : global::System.EventArgs
    {
        public NoLicenseKeyEventArgs()
        {

        }
    }
    public class ProtocolErrorEventArgs : global::System.EventArgs
    {
        public ProtocolErrorEventArgs()
        {

        }
    }
    public class ScriptFailureEventArgs : global::System.EventArgs
    {
        public ScriptFailureEventArgs()
        {

        }
    }
}
