/*
 * Handler signature for passkey display events, receiving sender and PasskeyDisplayEventArgs.
 */
namespace Bluegiga.BLE.Events.SM
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void PasskeyDisplayEventHandler(object sender, PasskeyDisplayEventArgs e);

}
