/*
 * Handler for the reply to IO port function config, carrying IOPortConfigFunctionEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void IOPortConfigFunctionEventHandler(object sender, IOPortConfigFunctionEventArgs e);

}
