/*
 * Replacement for Bluegiga's BGLib, written from this project's callers: the event-argument
 * types of the SM events. Only the fields that the connector reads are kept.
 */
namespace Bluegiga.BLE.Events.SM
{
    public class BondStatusEventArgs : global::System.EventArgs
    {
        public BondStatusEventArgs()
        {

        }
    }
    public class BondingFailEventArgs : global::System.EventArgs
    {
        public BondingFailEventArgs()
        {

        }
    }
    public class PasskeyDisplayEventArgs : global::System.EventArgs
    {
        public PasskeyDisplayEventArgs()
        {

        }
    }
    public class PasskeyRequestEventArgs : global::System.EventArgs
    {
        public PasskeyRequestEventArgs()
        {

        }
    }
    public class SMPDataEventArgs : global::System.EventArgs
    {
        public SMPDataEventArgs()
        {

        }
    }
}
