/*
 * System boot event handler; distinct from the same-named handler in DFU.
 */
namespace Bluegiga.BLE.Events.System
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void BootEventHandler(object sender, BootEventArgs e);

}
