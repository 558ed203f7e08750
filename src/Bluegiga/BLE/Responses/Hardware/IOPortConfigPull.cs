/*
 * Handler for the reply to IO port pull config, carrying IOPortConfigPullEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void IOPortConfigPullEventHandler(object sender, IOPortConfigPullEventArgs e);

}
