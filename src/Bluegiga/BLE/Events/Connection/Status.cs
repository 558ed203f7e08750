/*
 * Connection status event handler; distinct from the same-named Attributes status handler.
 */
namespace Bluegiga.BLE.Events.Connection
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void StatusEventHandler(object sender, StatusEventArgs e);

}
