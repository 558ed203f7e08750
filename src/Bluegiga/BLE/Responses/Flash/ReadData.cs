/*
 * Handler for the module's reply to flash read data, carrying ReadDataEventArgs.
 */
namespace Bluegiga.BLE.Responses.Flash
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void ReadDataEventHandler(object sender, ReadDataEventArgs e);

}
