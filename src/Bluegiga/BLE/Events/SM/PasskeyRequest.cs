/*
 * Handler signature for passkey request events, receiving sender and PasskeyRequestEventArgs.
 */
namespace Bluegiga.BLE.Events.SM
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void PasskeyRequestEventHandler(object sender, PasskeyRequestEventArgs e);

}
