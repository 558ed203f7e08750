/*
 * Replacement for Bluegiga's BGLib, written from this project's callers: the event-argument
 * types of the Flash events. Only the fields that the connector reads are kept.
 */
namespace Bluegiga.BLE.Events.Flash
{
    public class PSKeyEventArgs : global::System.EventArgs
    {
        public PSKeyEventArgs()
        {

        }
    }
}
