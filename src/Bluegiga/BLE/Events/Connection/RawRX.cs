/*
 * Handler signature for raw receive events, receiving sender and RawRXEventArgs.
 */
namespace Bluegiga.BLE.Events.Connection
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void RawRXEventHandler(object sender, RawRXEventArgs e);

}
