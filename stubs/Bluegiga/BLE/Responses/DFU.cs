/*
 * Replacement for Bluegiga's BGLib, written from this project's callers: the event-argument
 * types of the DFU responses. Only the fields that the connector reads are kept.
 */
namespace Bluegiga.BLE.Responses.DFU
{
    public class FlashSetAddressEventArgs : global::System.EventArgs
    {
        public FlashSetAddressEventArgs()
        {

        }
    }
    public class FlashUploadEventArgs : global::System.EventArgs
    {
        public FlashUploadEventArgs()
        {

        }
    }
    public class FlashUploadFinishEventArgs : global::System.EventArgs
    {
        public FlashUploadFinishEventArgs()
        {

        }
    }
    public class ResetEventArgs : global::System.EventArgs
    {
        public ResetEventArgs()
        {

        }
    }
}
