/*
 * Replacement for Bluegiga's BGLib, written from this project's callers: the event-argument
 * types of the Flash responses. Only the fields that the connector reads are kept.
 */
namespace Bluegiga.BLE.Responses.Flash
{
    /// <summary>
    /// Empty here, unlike BGLib, whose ErasePageEventArgs carries the result code of the page
    /// erase.
    /// </summary>
    public class ErasePageEventArgs : global::System.EventArgs
    {
        public ErasePageEventArgs()
        {

        }
    }
    public class PSDefragEventArgs : global::System.EventArgs
    {
        public PSDefragEventArgs()
        {

        }
    }
    public class PSDumpEventArgs : global::System.EventArgs
    {
        public PSDumpEventArgs()
        {

        }
    }
    public class PSEraseAllEventArgs : global::System.EventArgs
    {
        public PSEraseAllEventArgs()
        {

        }
    }
    public class PSEraseEventArgs : global::System.EventArgs
    {
        public PSEraseEventArgs()
        {

        }
    }
    public class PSLoadEventArgs : global::System.EventArgs
    {
        public PSLoadEventArgs()
        {

        }
    }
    public class PSSaveEventArgs : global::System.EventArgs
    {
        public PSSaveEventArgs()
        {

        }
    }
    public class ReadDataEventArgs : global::System.EventArgs
    {
        public ReadDataEventArgs()
        {

        }
    }
    public class WriteDataEventArgs : global::System.EventArgs
    {
        public WriteDataEventArgs()
        {

        }
    }
}
