/*
 * Handler for the reply to IO port interrupt direction, carrying IOPortIrqDirectionEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void IOPortIrqDirectionEventHandler(object sender, IOPortIrqDirectionEventArgs e);

}
