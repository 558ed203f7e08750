/*
 * Handler for the module's reply to read by type, carrying ReadByTypeEventArgs.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void ReadByTypeEventHandler(object sender, ReadByTypeEventArgs e);

}
