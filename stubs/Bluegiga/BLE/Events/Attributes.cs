/*
 * Replacement for Bluegiga's BGLib, written from this project's callers: the event-argument
 * types of the Attributes events. Only the fields that the connector reads are kept.
 */
namespace Bluegiga.BLE.Events.Attributes
{
    public class StatusEventArgs : global::System.EventArgs
    {
        public StatusEventArgs()
        {

        }
    }
    public class UserReadRequestEventArgs : global::System.EventArgs
    {
        public UserReadRequestEventArgs()
        {

        }
    }
    public class ValueEventArgs : global::System.EventArgs
    {
        public ValueEventArgs()
        {

        }
    }
}
