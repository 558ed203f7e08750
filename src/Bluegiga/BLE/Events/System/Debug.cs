/*
 * System debug event handler; distinct from the same-named Test response handler.
 */
namespace Bluegiga.BLE.Events.System
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void DebugEventHandler(object sender, DebugEventArgs e);
}
