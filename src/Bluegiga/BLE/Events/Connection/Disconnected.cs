/*
 * Handler signature for disconnected events, receiving sender and DisconnectedEventArgs.
 */
namespace Bluegiga.BLE.Events.Connection
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void DisconnectedEventHandler(object sender, DisconnectedEventArgs e);

}
