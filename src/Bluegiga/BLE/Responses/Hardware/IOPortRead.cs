/*
 * Handler for the module's reply to IO port read, carrying IOPortReadEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void IOPortReadEventHandler(object sender, IOPortReadEventArgs e);

}
