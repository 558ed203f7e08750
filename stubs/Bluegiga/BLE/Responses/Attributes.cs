/*
 * Replacement for Bluegiga's BGLib, written from this project's callers: the event-argument
 * types of the Attributes responses. Only the fields that the connector reads are kept.
 */
namespace Bluegiga.BLE.Responses.Attributes
{
    public class ReadEventArgs : global::System.EventArgs
    {
        public ReadEventArgs()
        {

        }
    }
    public class ReadTypeEventArgs : global::System.EventArgs
    {
        public ReadTypeEventArgs()
        {

        }
    }
    public class SendEventArgs : global::System.EventArgs
    {
        public SendEventArgs()
        {

        }
    }
    public class UserReadResponseEventArgs : global::System.EventArgs
    {
        public UserReadResponseEventArgs()
        {

        }
    }
    public class UserWriteResponseEventArgs : global::System.EventArgs
    {
        public UserWriteResponseEventArgs()
        {

        }
    }
    public class WriteEventArgs : global::System.EventArgs
    {
        public WriteEventArgs()
        {

        }
    }
}
