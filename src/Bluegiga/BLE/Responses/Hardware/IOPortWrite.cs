/*
 * Handler for the module's reply to IO port write, carrying IOPortWriteEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void IOPortWriteEventHandler(object sender, IOPortWriteEventArgs e);

}
