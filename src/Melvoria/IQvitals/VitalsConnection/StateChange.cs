namespace Melvoria.IQvitals.VitalsConnection
{
    /// <summary> Used for connection status events. </summary>
    /// <param name="status"> Indicates new current status.</param>
    public delegate void StateChange( ConnectionState status );

    /// <summary> Invoked by derived class instances when the connection state changes.</summary>
    /// <param name="which"> The specific connection instance.</param>
    /// <param name="status"> The new state of the connection.</param>
    internal delegate void ConnectionStateChange( ConnectionBase which, ConnectionState status );
}
