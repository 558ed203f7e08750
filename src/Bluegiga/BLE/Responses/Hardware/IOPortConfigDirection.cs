/*
 * Handler for the reply to IO port direction config, carrying IOPortConfigDirectionEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void IOPortConfigDirectionEventHandler(object sender, IOPortConfigDirectionEventArgs e);

}
