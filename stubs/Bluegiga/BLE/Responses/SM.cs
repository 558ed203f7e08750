/*
 * Replacement for Bluegiga's BGLib, written from this project's callers: the event-argument
 * types of the SM responses. Only the fields that the connector reads are kept.
 */
namespace Bluegiga.BLE.Responses.SM
{
    public class DeleteBondingEventArgs : global::System.EventArgs
    {
        public DeleteBondingEventArgs()
        {

        }
    }
    public class EncryptStartEventArgs : global::System.EventArgs
    {
        public EncryptStartEventArgs()
        {

        }
    }
    public class GetBondsEventArgs : global::System.EventArgs
    {
        public GetBondsEventArgs()
        {

        }
    }
    public class PasskeyEntryEventArgs : global::System.EventArgs
    {
        public PasskeyEntryEventArgs()
        {

        }
    }
    public class SetBondableModeEventArgs : global::System.EventArgs
    {
        public SetBondableModeEventArgs()
        {

        }
    }
    public class SetOobDataEventArgs : global::System.EventArgs
    {
        public SetOobDataEventArgs()
        {

        }
    }
    public class SetParametersEventArgs : global::System.EventArgs
    {
        public SetParametersEventArgs()
        {

        }
    }
    public class WhitelistBondsEventArgs : global::System.EventArgs
    {
        public WhitelistBondsEventArgs()
        {

        }
    }
}
