/*
 * Replacement for Bluegiga's BGLib, written from this project's callers: the event-argument
 * types of the GAP events. Only the fields that the connector reads are kept.
 */
namespace Bluegiga.BLE.Events.GAP
{
    public class ModeChangedEventArgs : global::System.EventArgs
    {
        public ModeChangedEventArgs()
        {

        }
    }
    public class ScanResponseEventArgs : global::System.EventArgs
    {
        public ScanResponseEventArgs(sbyte rssi, byte[] sender, byte[] data)
        {
            this.rssi = rssi;
            this.sender = sender;
            this.data = data;
        }
        public readonly sbyte rssi;
        public readonly byte[] sender;
        public readonly byte[] data;
    }
}
