/*
 * Handler for the module's reply to read long, carrying ReadLongEventArgs.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void ReadLongEventHandler(object sender, ReadLongEventArgs e);

}
