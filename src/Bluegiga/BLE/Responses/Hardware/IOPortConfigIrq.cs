/*
 * Handler for the reply to IO port interrupt config, carrying IOPortConfigIrqEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void IOPortConfigIrqEventHandler(object sender, IOPortConfigIrqEventArgs e);

}
