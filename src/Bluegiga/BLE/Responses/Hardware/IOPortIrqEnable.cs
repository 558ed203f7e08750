/*
 * Handler for the reply to IO port interrupt enable, carrying IOPortIrqEnableEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void IOPortIrqEnableEventHandler(object sender, IOPortIrqEnableEventArgs e);

}
