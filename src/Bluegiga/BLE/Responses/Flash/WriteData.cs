/*
 * Handler for the module's reply to flash write data, carrying WriteDataEventArgs.
 */
namespace Bluegiga.BLE.Responses.Flash
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void WriteDataEventHandler(object sender, WriteDataEventArgs e);

}
