/*
 * Replacement for Bluegiga's BGLib, written from this project's callers: the event-argument
 * types of the DFU events. Only the fields that the connector reads are kept.
 */
namespace Bluegiga.BLE.Events.DFU
{
    public class BootEventArgs : global::System.EventArgs
    {
        public BootEventArgs()
        {

        }
    }
}
