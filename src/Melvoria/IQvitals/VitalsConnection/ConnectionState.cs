namespace Melvoria.IQvitals.VitalsConnection
{

    /// <summary> Supported connection states. </summary>
    public enum ConnectionState
    {
        /// <summary> There is no connection to an IQvitals device.</summary>
        Disconnected,
        /// <summary> Connection is being established with an IQvitals device.</summary>
        Connecting,
        /// <summary> A connection exists between the API and the IQvitals device.</summary>
        Connected
    }

}
