using System.Linq;

namespace Melvoria.IQvitals.VitalsConnection
{
    /// <summary> Errors defined by device connection process. </summary>
    public enum ConnectingError
    {
        /// <summary> No error.</summary>
        None,
        /// <summary> Computer system already has at least one IQvitals device HID connection active.</summary>
        TooManyDevices
    }

    /// <summary> Call back to report connecting errors. </summary>
    public delegate void ReportError( ConnectingError err );

    /// <summary> Call when message is received from device during detection process.</summary>
    public delegate void ConnectingStatusChange();

    /// <summary> Call when connection detection state changes. The status message being displayed may or may not
    /// change and should be examined by a listener. This event indicates either a state change or message change
    /// from the background device detection operation. </summary>
    public delegate void ConnectingStateChange( ConnectionBase which, string state );

    /// <summary> Delivers message data from background connection attempts based on the connection
    /// detection mechanism used. Typically used when a device has firmware prior to
    /// v7.6 version. These devices emit a "version" message that must be detected as the
    /// device detection process occurs.  </summary>
    /// <param name="msg">Message received from device.</param>
    public delegate void MessageReceived( byte[] msg );

}
