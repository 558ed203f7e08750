/*
 * Handler for the module's reply to read multiple, carrying ReadMultipleEventArgs.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void ReadMultipleEventHandler(object sender, ReadMultipleEventArgs e);

}
