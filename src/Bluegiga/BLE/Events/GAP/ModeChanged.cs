/*
 * Handler signature for GAP mode-changed events, receiving sender and ModeChangedEventArgs.
 */
namespace Bluegiga.BLE.Events.GAP
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void ModeChangedEventHandler(object sender, ModeChangedEventArgs e);

}
