/*
 * Replacement for Bluegiga's BGLib, written from this project's callers: the event-argument
 * types of the Connection events. Only the fields that the connector reads are kept.
 */
namespace Bluegiga.BLE.Events.Connection
{
    public class DisconnectedEventArgs : global::System.EventArgs
    {
        public DisconnectedEventArgs()
        {

        }
    }
    public class FeatureIndEventArgs : global::System.EventArgs
    {
        public FeatureIndEventArgs()
        {

        }
    }
    public class RawRXEventArgs : global::System.EventArgs
    {
        public RawRXEventArgs()
        {

        }
    }
    public class StatusEventArgs : global::System.EventArgs
    {
        public StatusEventArgs(byte connection)
        {
            this.connection = connection;
        }
        public readonly byte connection;
    }
    public class VersionIndEventArgs : global::System.EventArgs
    {
        public VersionIndEventArgs()
        {

        }
    }
}
