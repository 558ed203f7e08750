/*
 * Event-argument types for the dongle's AES responses: set-key carries nothing, while encrypt and
 * decrypt each hand handlers the resulting bytes through a read-only data array.
 */
namespace Bluegiga.BLE.Responses.System
{
    public class AesSetkeyEventArgs : global::System.EventArgs
    {
        public AesSetkeyEventArgs()
        {

        }
    }
    public class AesEncryptEventArgs : global::System.EventArgs
    {
        public AesEncryptEventArgs(byte[] data)
        {
            this.data = data;
        }
        public readonly byte[] data;
    }
    public class AesDecryptEventArgs : global::System.EventArgs
    {
        public AesDecryptEventArgs(byte[] data)
        {
            this.data = data;
        }
        public readonly byte[] data;
    }
}
