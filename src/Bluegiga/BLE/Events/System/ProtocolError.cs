/*
 * Handler signature for protocol error events, receiving sender and ProtocolErrorEventArgs.
 */
namespace Bluegiga.BLE.Events.System
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void ProtocolErrorEventHandler(object sender, ProtocolErrorEventArgs e);

}
