/*
 * DFU boot event handler; distinct from the same-named handler in System.
 */
namespace Bluegiga.BLE.Events.DFU
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void BootEventHandler(object sender, BootEventArgs e);

}
