/*
 * Replacement for Bluegiga's BGLib, written from this project's callers: the event-argument
 * types of the GAP responses. Only the fields that the connector reads are kept.
 */
namespace Bluegiga.BLE.Responses.GAP
{
    /// <summary>
    /// Empty here, unlike BGLib, whose ConnectDirectEventArgs carries the result code and the
    /// handle of the new connection.
    /// </summary>
    public class ConnectDirectEventArgs : global::System.EventArgs
    {
        public ConnectDirectEventArgs()
        {

        }
    }
    public class ConnectSelectiveEventArgs : global::System.EventArgs
    {
        public ConnectSelectiveEventArgs()
        {

        }
    }
    public class DiscoverEventArgs : global::System.EventArgs
    {
        public DiscoverEventArgs()
        {

        }
    }
    public class EndProcedureEventArgs : global::System.EventArgs
    {
        public EndProcedureEventArgs()
        {

        }
    }
    public class SetAdvDataEventArgs : global::System.EventArgs
    {
        public SetAdvDataEventArgs()
        {

        }
    }
    public class SetAdvParametersEventArgs : global::System.EventArgs
    {
        public SetAdvParametersEventArgs()
        {

        }
    }
    public class SetDirectedConnectableModeEventArgs : global::System.EventArgs
    {
        public SetDirectedConnectableModeEventArgs()
        {

        }
    }
    public class SetFilteringEventArgs : global::System.EventArgs
    {
        public SetFilteringEventArgs()
        {

        }
    }
    public class SetModeEventArgs : global::System.EventArgs
    {
        public SetModeEventArgs()
        {

        }
    }
    public class SetPrivacyFlagsEventArgs : global::System.EventArgs
    {
        public SetPrivacyFlagsEventArgs()
        {

        }
    }
    public class SetScanParametersEventArgs : global::System.EventArgs
    {
        public SetScanParametersEventArgs()
        {

        }
    }
}
